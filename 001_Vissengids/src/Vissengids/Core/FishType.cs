/*
 * Water-type categories: salt, fresh, both, or None.
 */
namespace Vissengids.Core
{
    public enum FishType
    {
        SaltWater, FreshWater, FreshAndSalt, None
    }
}
