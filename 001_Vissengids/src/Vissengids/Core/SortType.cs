/*
 * The two sort choices, Abc and Family, for ordering lists.
 */
namespace Vissengids.Core
{
    public enum SortType
    {
        Abc,
        Family
    }
}
