/*
 * Stored entities get a SQLite auto-incremented integer key beside a separate string Id.
 */
using Zaldenia.Core.BL.Contracts;
using SQLite;

namespace Vissengids.Core.BL.Contracts
{
    public abstract class BaseEntity : IEntity
    {
        [PrimaryKey]
        [AutoIncrement]
        public int InternalId { get; set; }

        public string Id { get; set; }
    }
}
