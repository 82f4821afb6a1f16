/*
 * Groups typed list items under a title and exposes them both typed and, through the explicit
 * interface, as plain IListItem. The interface getter and setter each build a new collection, so
 * adding to the returned collection leaves ListItems unchanged; the getter gives an empty collection
 * while ListItems is null. The setter throws an invalid cast when an item is not a T.
 */
using System.Collections.ObjectModel;
using Zaldenia.Core.BL.Contracts;
using System.Linq;

namespace Zaldenia.Core.BL
{
    public class ListWrapper<T> : IListItem, IListWrapper where T : IListItem
    {
	    public ObservableCollection<T> ListItems { get; set; }

	    public string ListDisplayTitle => Title;
		public string ListValue => Title;

		public string Title { get; set; }

        public bool Selected { get; set; }

		public bool HasItems => ListItems != null && ListItems.Count > 0;

	    ObservableCollection<IListItem> IListWrapper.ListItems
	    {
		    get { return new ObservableCollection<IListItem>(ListItems?.Cast<IListItem>() ?? Enumerable.Empty<IListItem>()); }
		    set { ListItems = new ObservableCollection<T>(value.Cast<T>()); }
	    }
    }
}
