/*
 * Minimal contract for list entries: a display text and a string value, both read-only.
 */
namespace Zaldenia.Core.BL.Contracts
{
    public interface IListItem
    {
        string ListDisplayTitle { get; }
        string ListValue { get; }
    }
}
