/*
 * List item contract that adds a display image and a subtitle for each entry.
 */
using Zaldenia.Core.BL.Contracts;

namespace Vissengids.Core.BL.Contracts
{
    public interface IImageListItem : IListItem
    {
        string DisplayImage { get; }

        string DisplaySubTitle { get; }
    }
}
