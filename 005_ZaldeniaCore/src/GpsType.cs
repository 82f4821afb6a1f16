/*
 * GPS request kinds, numbered in declaration order from None (0) to SignificantChanges (4).
 */
namespace Zaldenia.Core
{
    public enum GpsType
    {
        None,
        Start,
        Stop,
        Once,
        SignificantChanges
    }
}
