/*
 * A SQLite row for a notification's title, body and fire date, keyed by an auto-increment integer.
 */
namespace Zaldenia.Core.BL
{
    using Zaldenia.Core.BL.Contracts;
    using Zaldenia.Core.DL;
    using SQLite;
    using System;
    public class RegisterNotification : IEntity, IRegisterNotification
    {
        /// <summary>
        /// Id is plain text, not the key.
        /// </summary>
        public string Id { get; set; }

        [PrimaryKey]
        [AutoIncrement]
        public int InternalId { get; set; }

        public string Title { get; set; }
        public string Body { get; set; }
        public DateTime FireDate { get; set; }
    }
}
