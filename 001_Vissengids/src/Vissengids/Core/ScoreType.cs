/*
 * Three-level score, declared as Negative, Neutral, Positive.
 */
namespace Vissengids.Core
{
    public enum ScoreType
    {
        Negative,
        Neutral,
        Positive
    }
}
