/*
 * GPS request kinds, numbered in declaration order from None (0) to Medium (6).
 */
namespace Zaldenia.Core
{
    public enum GpsType
    {
        None,
        Start,
        Stop,
        Once,
        SignificantChanges,
        HighAccuracy,
        Medium
    }
}
