/*
 * Drives the main fish list. Load takes the active guide fish from the cache once, and DoLoadData
 * then filters them by water type and search text, groups them by first letter or by species name,
 * and wraps the groups as list items. The search, sort and water-type commands each set their
 * property and rebuild from that loaded set. Load also reads the intro flag from the current
 * account, builds the side menu and upper-cases texts; menu entries either navigate or run the
 * observation command.
 */
using Zaldenia.Core.Attributes;
using Zaldenia.Core.BL.Contracts;
using Zaldenia.Core.Commands;
using Zaldenia.Core.Common;
using Zaldenia.Core.Controllers;
using Zaldenia.Core.DL;
using Zaldenia.Core.DL.Contracts;
using MoreLinq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Vissengids.Core.BL;
using Vissengids.Core.BL.Helpers;
using Vissengids.Core.Commands;
using Vissengids.Core.Common;
using Vissengids.Core.Controllers;

namespace Vissengids.Core.ViewModels.Main
{
    [ViewType(ViewType.Main)]
    public class MainViewModel : ListViewModel<IListItem>
    {
        private IEnumerable<IGrouping<string, Fish>> _groupedFish;
        private string _searchQuery;
        private SortType _sortMode;
        /// <summary>
        /// Starts on fresh water, so the first list shows FreshWater and FreshAndSalt fish.
        /// </summary>
        private FishType _fishType = FishType.FreshWater;
        private bool _HasSeenObservationIntro;
        private ObservableCollection<MenuItem> _MenuItems;
        private bool _MenuOpen;

        public SortType SortMode
        {
            private set
            {
                _sortMode = value;
                NotifyPropertyChanged(nameof(SortMode));
            }
            get { return _sortMode; }
        }

        public FishType FishType
        {
            private set
            {
                _fishType = value;
                NotifyPropertyChanged(nameof(FishType));
            }
            get { return _fishType; }
        }

        /// <summary>
        /// The unfiltered set captured by Load; every rebuild starts from it rather than from the
        /// cache.
        /// </summary>
        IEnumerable<Fish> _items { get; set; }

        public string SearchQuery
        {
            private set
            {
                _searchQuery = value;
                NotifyPropertyChanged(nameof(SearchQuery));
            }
            get { return _searchQuery; }
        }

        public bool HasSeenObservationIntro
        {
            get { return _HasSeenObservationIntro; }
            set
            {
                _HasSeenObservationIntro = value;
                NotifyPropertyChanged(nameof(HasSeenObservationIntro));
            }
        }

        public ObservableCollection<MenuItem> MenuItems
        {
            get { return _MenuItems; }
            set
            {
                _MenuItems = value;
                NotifyPropertyChanged(nameof(MenuItems));
            }
        }

        public bool MenuOpen
        {
            get { return _MenuOpen; }
            set
            {
                _MenuOpen = value;
                NotifyPropertyChanged(nameof(MenuOpen));
            }
        }

        /// <summary>
        /// The helper receives this view model, and its C_TryOpenFileObservation becomes both
        /// C_OpenFileObservation and the Scan menu action.
        /// </summary>
        public CameraHelper CameraHelper { get; }

        public MainViewModel()
        {
            CameraHelper = new CameraHelper(this);
        }


        protected override async Task Load()
        {
            // Fish without a name are excluded here, which keeps the later Name.ToLower and
            // first-letter grouping from dereferencing null.
            _items = new ObservableCollection<Fish>(Cache.GetItems<Fish>()
                .Where(fish => fish.Name != null && fish.Active && fish.Vissengids));

            // CurrentAccount must exist here, as it is dereferenced without a check.
            HasSeenObservationIntro = AccountController.Instance.CurrentAccount.HasSeenSeaFishIntro;
            // ToObservableCollection runs the iterator now, so each entry takes the menu text and
            // C_OpenFileObservation as they are at this point, before SetTranslatesToUpper.
            MenuItems = GetMenuItems().ToObservableCollection();
            await Reload();
            SetTranslatesToUpper();
            // The returned questions are not used.
            Cache.GetItems<Question>();
        }

        /// <summary>
        /// Rebuilds synchronously, as DoLoadData contains no await.
        /// </summary>
        public override async Task Reload()
        {
            DoLoadData();
        }

        private void DoLoadData()
        {
            // A fish of type FreshAndSalt passes under either water type; every other fish must
            // match the selected type exactly.
            IEnumerable<Fish> fishes = _items
                .Where(fish => (fish.Type == FishType
                               || fish.Type == FishType.FreshAndSalt)
                )
                .OrderBy(i => i.Name);

            // Case-insensitive substring match on name, Latin name or species name, e.g. "baar"
            // matches "Baars"; LatinName and Species must be non-null. A blank query keeps all
            // fish.
            if (!string.IsNullOrWhiteSpace(SearchQuery))
            {
                var searchQuery = SearchQuery.ToLower();
                fishes = fishes
                    .Where(fish => fish.Name.ToLower().Contains(searchQuery) || fish.LatinName.ToLower().Contains(searchQuery) || fish.Species.Name.ToLower().Contains(searchQuery));
            }

            IEnumerable<IGrouping<string, Fish>> items = null;

            // Abc groups on the first character, and since GroupBy keeps first-occurrence order,
            // the groups follow the alphabetical name order. Family sorts by species name first;
            // the stable OrderBy keeps fish within each family in name order.
            switch (SortMode)
            {
                case SortType.Abc:
                    items = fishes.GroupBy(fish => fish.Name.FirstOrDefault().ToString());
                    break;

                case SortType.Family:
                    items = fishes.OrderBy(fish => fish.Species.Name)
                                .GroupBy(fish => fish.Species.Name);

                    break;
            }

            // Replaces Items with a new collection on every rebuild rather than editing the
            // existing one.
            Items = new ObservableCollection<IListItem>(items
                .ToListWrapper<Fish>());
        }

        #region Translates
        public string T_OrderAbc { get; private set; }
        public string T_OrderFamily { get; private set; }
        public string T_Search { get; private set; }
        public string T_FreshWater { get; private set; }
        public string T_SaltWater { get; private set; }
        public string T_FileObservationIntro { get; private set; }
        public string T_Menu_Title { get; private set; }
        public string T_Menu_Fish { get; private set; }
        public string T_Menu_Scan { get; private set; }
        public string T_Menu_MyScans { get; private set; }
        public string T_Menu_About { get; private set; }
        public string T_Menu_Privacy { get; private set; }

        /// <summary>
        /// Only these six are upper-cased; the other menu texts and T_FileObservationIntro keep
        /// their case.
        /// </summary>
        private void SetTranslatesToUpper()
        {
            T_OrderAbc = T_OrderAbc.ToUpper();
            T_OrderFamily = T_OrderFamily.ToUpper();
            T_Search = T_Search.ToUpper();
            T_FreshWater = T_FreshWater.ToUpper();
            T_SaltWater = T_SaltWater.ToUpper();
            T_Menu_Title = T_Menu_Title.ToUpper();
        }
        #endregion

        #region Commands
        public ZaldeniaCommand C_UpdateSearchQuery { get; private set; }
        public ZaldeniaCommand C_SetSortMode { get; private set; }
        public ZaldeniaCommand C_SetFishType { get; private set; }
        public ZaldeniaCommand C_OpenIdentification { get; private set; }
        public ZaldeniaCommand C_OpenInformation { get; private set; }
        public ZaldeniaCommand C_CloseObservationIntro { get; private set; }
        public ZaldeniaCommand C_OpenFileObservation { get; private set; }
        public ZaldeniaCommand C_MenuItemTapped { get; private set; }
        public ZaldeniaCommand C_ToggleMenu { get; private set; }
        public ZaldeniaCommand C_GoHome { get; private set; }

        protected override void CreateCommands()
        {
            base.CreateCommands();
            // Null clears the search and shows all fish; any non-string argument throws
            // InvalidCastException.
            C_UpdateSearchQuery = new Command(async o =>
            {
                if (o != null && !(o is string))
                {
                    throw new InvalidCastException($"{o.GetType().Name} is geen string");
                }

                var newValue = o as string;
                SearchQuery = newValue;

                // Skips the rebuild if SearchQuery no longer equals the new value, for instance
                // when a listener to the change notification sets it again.
                if (SearchQuery != newValue) return;
                DoLoadData();
            });

            // A null argument throws NullReferenceException on unboxing, and another type throws
            // InvalidCastException; the fish-type command behaves the same.
            C_SetSortMode = new Command(o =>
            {
                SortMode = (SortType)o;
                DoLoadData();
            });

            C_SetFishType = new Command(o =>
            {
                FishType = (FishType)o;
                DoLoadData();
            });

            // Taps on list entries that are not a Fish, such as group headers, are ignored.
            C_ItemTapped = new Command(o =>
            {
                if (o is Fish)
                {
                    Navigate(ViewType.FishDetail, o);
                }
            });

            C_OpenIdentification = new NavigateCommand(this, ViewType.IdentificationQuestion);
            C_OpenInformation = new NavigateCommand(this, ViewType.Html, HtmlPages.Info);
            C_CloseObservationIntro = new Command(DoCloseObservationIntro);
            C_OpenFileObservation = CameraHelper.C_TryOpenFileObservation;
            C_MenuItemTapped = new Command(DoMenuItemTapped);
            C_ToggleMenu = new Command(q =>
            {
                MenuOpen = !MenuOpen;
             }
            );


            // Returns to the main view with the back stack cleared.
            C_GoHome = new NavigateCommand(this, ViewType.Main, null, NavigationSourceType.ClearBackStack);
        }

        /// <summary>
        /// The flag is stored on the account and saved, so the intro stays dismissed after the view
        /// is rebuilt.
        /// </summary>
        private void DoCloseObservationIntro(object obj)
        {
            HasSeenObservationIntro = true;
            AccountController.Instance.CurrentAccount.HasSeenSeaFishIntro = true;
            AccountController.Instance.CurrentAccount.Save();
        }

        /// <summary>
        /// The menu is closed first; then an entry with a command runs it, and otherwise it
        /// navigates, passing the navigation type only when it is not Default. Example: About opens
        /// the Html view with HtmlPages.Info and clears the back stack.
        /// </summary>
        private void DoMenuItemTapped(object obj)
        {
            var item = obj as MenuItem;
            if (item == null) return;

            // The toggle flips MenuOpen, so this closes the menu only because the tap came from
            // the open menu.
            C_ToggleMenu?.Execute();

            if (item.Command != null)
            {
                item.Command?.Execute();
                return;
            }

            if (item.NavigationType != NavigationSourceType.Default)
            {
                Navigate(item.ViewType, item.Parameter, item.NavigationType);
                return;
            }

            Navigate(item.ViewType, item.Parameter);
        }
        #endregion

        #region Menu
        /// <summary>
        /// Five entries in fixed order; only Scan carries a command, and the rest navigate with the
        /// back stack cleared.
        /// </summary>
        private IEnumerable<MenuItem> GetMenuItems()
        {
            yield return new MenuItem
            {
                Title = T_Menu_Fish,
                ViewType = ViewType.Main,
                NavigationType = NavigationSourceType.ClearBackStack
            };

            yield return new MenuItem
            {
                Title = T_Menu_Scan,
                Command = C_OpenFileObservation
            };

            yield return new MenuItem
            {
                Title = T_Menu_MyScans,
                ViewType = ViewType.ObservationList,
                NavigationType = NavigationSourceType.ClearBackStack
            };

            yield return new MenuItem
            {
                Title = T_Menu_About,
                ViewType = ViewType.Html,
                Parameter = HtmlPages.Info,
                NavigationType = NavigationSourceType.ClearBackStack
            };

            yield return new MenuItem
            {
                Title = T_Menu_Privacy,
                ViewType = ViewType.Html,
                Parameter = HtmlPages.Privacy,
                NavigationType = NavigationSourceType.ClearBackStack
            };
        }

        #endregion

        #region Version number

        /// <summary>
        /// Gives an empty string when the platform reports no version.
        /// </summary>
        public string DisplayVersion => Plugin.DeviceInfo.CrossDeviceInfo.Current.AppVersion ?? "";
        #endregion
    }
}
