/*
 * Abstract list view model for wizard steps. It exposes one observable collection of items through
 * both the generic and the non-generic list interfaces, and its loading does nothing. The
 * non-generic subclass fixes the item type to WizardItem.
 */
namespace Zaldenia.Core.ViewModels
{
    using BL;
    using BL.Contracts;
    using Contracts;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading.Tasks;

    public abstract class WizardViewModel<T> : ViewModel, IListViewModel<T>
        where T : WizardItem, IListItem
    {
        /// <summary>
        /// False while the collection is unset; otherwise true when it holds at least one item.
        /// </summary>
        public bool HasItems
        {
            get
            {
                var items = _ListItems;

                if (items == null)
                    return false;

                return items.Count() > 0;
            }
        }

        private ObservableCollection<T> _ListItems;

        public ObservableCollection<T> Items
        {
            get { return _ListItems; }
            set
            {
                // Assigning a new collection raises the Items change notification; changes inside
                // the collection rely on the collection's own notifications.
                _ListItems = value;
                NotifyPropertyChanged("Items");
            }
        }

        public string T_NoData
        {
            get; set;
        }

        IEnumerable<T> IListViewModel<T>.Items
        {
            get { return Items; }
        }

        IEnumerable<IListItem> IListViewModel.Items
        {
            get { return Items; }
        }

        protected override async Task Load()
        {
        }
    }

    public abstract class WizardViewModel : WizardViewModel<WizardItem>
    {
    }
}
