/*
 * A separate UpdateEntity subclass that, like Update, saves itself through Cache.SaveItem.
 */
using Zaldenia.Core.BL.Contracts;
using Zaldenia.Core.DL;

namespace Zaldenia.Core.BL
{
    public class UpdateDevice : UpdateEntity, IUpdateDeviceEntity
    {
        public override void Save()
        {
            Cache.SaveItem(this);
        }
    }
}
