/*
 * Non-generic view of a titled group of list items, implemented by ListWrapper so code can handle
 * groups without knowing the item type.
 */
using System.Collections.ObjectModel;
using Zaldenia.Core.BL.Helpers;

namespace Zaldenia.Core.BL.Contracts
{
    public interface IListWrapper
    {
        string Title { get; set; }
		bool Selected { get; set; }
		ObservableCollection<IListItem> ListItems { get; set; }
        string ListDisplayTitle { get; }
        string ListValue { get; }
	    bool HasItems { get; }
    }
}
