/*
 * Lists the cached observations newest first, with multi-select deletion and a way to start a new
 * observation through its own CameraHelper. Each row's ShouldDelete flag marks it for deletion.
 * Toggling one row, toggling all rows, or deleting re-evaluates the ToggleDeleteAll and Delete
 * commands and copies Delete's result into CanDeleteResult for binding. Deletion asks for
 * confirmation in a dialog, removes the marked rows from the cache, and rebuilds Items from the
 * rows that are left.
 */
using System.Linq;
using System.Threading.Tasks;
using Zaldenia.Core.Attributes;
using Zaldenia.Core.Commands;
using Zaldenia.Core.Common;
using Zaldenia.Core.Controllers;
using Zaldenia.Core.DL;
using MoreLinq;
using Vissengids.Core.BL;
using Vissengids.Core.BL.Helpers;
using Vissengids.Core.Commands;
using Vissengids.Core.Common;

namespace Vissengids.Core.ViewModels.Observations
{
    [ViewType(ViewType.ObservationList)]
    public class ListViewModel : ListViewModel<Observation>
    {
        public CameraHelper CameraHelper { get; }

        private bool _deleteAll;
        public bool DeleteAll
        {
            get => _deleteAll;
            set
            {
                _deleteAll = value;
                NotifyPropertyChanged("DeleteAll");
            }
        }

        private bool _canDeleteResult;
        public bool CanDeleteResult
        {
            get => _canDeleteResult;
            set
            {
                _canDeleteResult = value;
                NotifyPropertyChanged("CanDeleteResult");
            }
        }

        public ListViewModel()
        {
            CameraHelper = new CameraHelper(this);

            IsCacheable = false;
        }

        protected override async Task Load()
        {
            await base.Load();

            await Reload();
        }

        public override async Task Reload()
        {
            await base.Reload();

            // Items is rebuilt from the cache on every reload, sorted by Created descending so the
            // newest comes first.
            Items = Cache.GetItems<Observation>()
                .OrderByDescending(q => q.Created)
                .ToObservableCollection();

            C_ToggleDeleteAll?.CanExecute(null);
            C_Delete?.CanExecute(null);
            // The result is read from CanExecuteResult after CanExecute has run, and it is false
            // while the command does not exist yet.
            CanDeleteResult = C_Delete?.CanExecuteResult ?? false;
        }

        public ZaldeniaCommand C_DeleteObservation { get; private set; }
        public ZaldeniaCommand C_NewObservation { get; private set; }
        public ZaldeniaCommand C_GoBack { get; private set; }
        public ZaldeniaCommand C_ToggleDeleteAll { get; private set; }
        public ZaldeniaCommand C_Delete { get; private set; }

        protected override void CreateCommands()
        {
            base.CreateCommands();
            C_NewObservation = new Command(DoNewObservation) {
                Text = T_NewObservation,
            };
            // Going back always targets the Main view type.
            C_GoBack = new Command(p => GoBack(ViewType.Main));
            C_ItemTapped = new Command(DoItemTapped);
            C_DeleteObservation = new Command(DeleteObservation);
            C_ToggleDeleteAll = new Command(DoToggleDeleteAll, CanDoToggleDeleteAll);
            C_Delete = new Command(DoRaiseDeleteDialog, CanDoRaiseDeleteDialog);
        }

        private bool CanDoToggleDeleteAll(object arg) => HasItems;

        private void DoToggleDeleteAll(object obj)
        {
            // One new value is applied to every row. If DeleteAll is false and 2 of 5 rows are
            // marked, toggling marks all 5; toggling again clears all 5.
            var newValue = !DeleteAll;

            Items.ForEach(q => q.ShouldDelete = newValue);
            DeleteAll = newValue;
            C_Delete?.CanExecute(null);
            CanDeleteResult = C_Delete?.CanExecuteResult ?? false;
        }

        /// <summary>
        /// Enabled only when at least one row is marked.
        /// </summary>
        private bool CanDoRaiseDeleteDialog(object arg) => HasItems && Items.Any(q => q.ShouldDelete);

        private void DoRaiseDeleteDialog(object obj)
        {
            // The count of marked rows fills the T_DeleteMultiple placeholder; with 3 marked, the
            // message shows 3. Only the confirm button runs DoDelete, and cancelling leaves the
            // marks as they are.
            RaiseDialog(string.Empty, string.Format(T_DeleteMultiple, Items.Count(q => q.ShouldDelete)), new Command(q => DoDelete()) {
                Text = T_Delete
            }, new DialogCancelCommand {
                Text = T_Cancel
            });
        }

        private void DoDelete()
        {
            // The cache delete must run before the rebuild, because the rebuild drops the marked
            // rows from Items.
            Cache.DeleteItems(Items.Where(q => q.ShouldDelete));
            // Assigning through the setter raises Items, ListItems and HasItems notices for the
            // shorter list.
            Items = Items.Where(q => !q.ShouldDelete).ToObservableCollection();
            DeleteAll = false;
            C_ToggleDeleteAll?.CanExecute(null);
            C_Delete?.CanExecute(null);
            CanDeleteResult = C_Delete?.CanExecuteResult ?? false;
        }

        /// <summary>
        /// Toggles one row's mark rather than deleting anything.
        /// </summary>
        private void DeleteObservation(object obj)
        {
            if (!(obj is Observation o)) {
                return;
            }

            o.ShouldDelete = !o.ShouldDelete;
            // Unmarking a row while all were selected clears DeleteAll. Marking the last unmarked
            // row does not set DeleteAll back to true.
            if (DeleteAll) {
                if (Items.Any(q => !q.ShouldDelete)) {
                    DeleteAll = false;
                }
            }

            C_ToggleDeleteAll?.CanExecute(null);
            C_Delete?.CanExecute(null);
            CanDeleteResult = C_Delete?.CanExecuteResult ?? false;
        }

        private async void DoNewObservation(object obj)
        {
            CameraHelper.C_TryOpenFileObservation?.Execute();
        }

        private void DoItemTapped(object obj)
        {
            // Taps on anything other than an Observation are ignored.
            if (!(obj is Observation o)) {
                return;
            }

            Navigate(ViewType.ObservationDetail, o);
        }

        public string T_DeleteObservation { get; private set; }

        public string T_DeleteMultiple { get; private set; }

        public string T_SelectAll { get; private set; }

        [Translate("Common_Cancel")]
        public string T_Cancel { get; private set; }

        public string T_Delete { get; private set; }

        [Translate("Common_NewScan")]
        public string T_NewObservation { get; private set; }
    }
}
