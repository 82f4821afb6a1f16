/*
 * Kind of change to an item: New, Edit or Delete, numbered 0 to 2.
 */
namespace Zaldenia.Core
{
    public enum ModificationType
    {
        New,
        Edit,
        Delete
    }
}
