/*
 * Shared base for update rows: auto-increment key, table name and edit date; subclasses implement
 * Save.
 */
using Zaldenia.Core.BL.Contracts;
using SQLite;
using System;

namespace Zaldenia.Core.BL
{
    public abstract class UpdateEntity : IEntity
    {
        [PrimaryKey]
        [AutoIncrement]
        public int Internalid { get; set; }
        public string Table { get; set; }
        public DateTime EditDate { get; set; }
        public abstract void Save();
    }
}
