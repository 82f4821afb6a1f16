/*
 * Abstract base for list screens of T rows. The rows are held in an observable collection whose
 * replacement notifies Items, ListItems and HasItems, and they are exposed through both
 * IListViewModel interfaces for code that only knows IListItem.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldenia.Core.BL.Contracts;
using Zaldenia.Core.Commands;
using Zaldenia.Core.ViewModels.Contracts;
using MoreLinq;
using Vissengids.Core.BL.Contracts;
using Vissengids.Core.Commands;
using Vissengids.Core.Common;

namespace Vissengids.Core.ViewModels
{
    public abstract class ListViewModel<T> : AppViewModel, IListViewModel<T> where T : IListItem
    {
        private System.Collections.ObjectModel.ObservableCollection<T> _items;

        public System.Collections.ObjectModel.ObservableCollection<T> Items
        {
            get => _items;
            protected set
            {
                _items = value;
                NotifyPropertyChanged("Items");
                NotifyPropertyChanged("ListItems");
                NotifyPropertyChanged(nameof(HasItems));
            }
        }

        public ZaldeniaCommand C_ItemTapped { get; protected set; }

        /// <summary>
        /// False when Items is null or empty, so an unset list reads as having no items.
        /// </summary>
        public bool HasItems => Items?.Any() ?? false;

        public string T_NoData { get; set; }

        /// <summary>
        /// These casts run lazily on each enumeration and throw if Items is null.
        /// </summary>
        IEnumerable<IListItem> IListViewModel.Items => Items.Cast<IListItem>();
        IEnumerable<T> IListViewModel<T>.Items => Items.Cast<T>();
    }
}
