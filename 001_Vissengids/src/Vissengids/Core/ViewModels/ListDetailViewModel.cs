/*
 * Combines a detail screen for one TDetailItem with a list of TListItem rows. The rows are exposed
 * as an observable collection and through both IListViewModel interfaces.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Zaldenia.Core.BL.Contracts;
using Vissengids.Core.Commands;
using Vissengids.Core.BL.Contracts;
using Zaldenia.Core.Commands;
using Zaldenia.Core.ViewModels.Contracts;

namespace Vissengids.Core.ViewModels
{
    public class ListDetailViewModel<TListItem, TDetailItem> : DetailViewModel<TDetailItem>, IListViewModel<TListItem>
        where TListItem : IListItem
        where TDetailItem : BaseEntity, new()
    {
        private ObservableCollection<TListItem> _items;

        public ObservableCollection<TListItem> Items
        {
            get => _items;
            // Replacing the whole collection raises change notices under both the Items and
            // ListItems names.
            protected set
            {
                _items = value;
                NotifyPropertyChanged("Items");
                NotifyPropertyChanged("ListItems");
            }
        }

        public ZaldeniaCommand C_ItemTapped { get; protected set; }

        /// <summary>
        /// False when Items is null or empty.
        /// </summary>
        public bool HasItems => Items?.Any() ?? false;

        public string T_NoData { get; set; }

        /// <summary>
        /// Both explicit implementations cast lazily on each enumeration and throw if Items is
        /// null.
        /// </summary>
        IEnumerable<IListItem> IListViewModel.Items => Items.Cast<IListItem>();

        IEnumerable<TListItem> IListViewModel<TListItem>.Items => Items.Cast<TListItem>();
    }
}
