/*
 * Concrete UpdateEntity row whose Save hands this instance to Cache.SaveItem.
 */
using Zaldenia.Core.BL.Contracts;
using Zaldenia.Core.DL;

namespace Zaldenia.Core.BL
{
    public class Update : UpdateEntity, IUpdateEntity
    {
        public override void Save()
        {
            Cache.SaveItem(this);
        }
    }
}
