/*
 * A SQLite row holding a client id, public key and timestamp, which passes itself to
 * Cache.SaveItem when Save is called.
 */
using Zaldenia.Core.BL.Contracts;
using Zaldenia.Core.DL;
using SQLite;
using System;

namespace Zaldenia.Core.BL
{
    public class AuthenticateResponse : IEntity, IAuthenticateResponse
    {
        /// <summary>
        /// SQLite-net assigns this key on insert.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Internalid { get; set; }
        public Guid ClientId { get; set; }
        public string PublicKey { get; set; }
        public DateTime TimeStamp { get; set; }

        public void Save()
        {
            Cache.SaveItem(this);
        }
    }
}
