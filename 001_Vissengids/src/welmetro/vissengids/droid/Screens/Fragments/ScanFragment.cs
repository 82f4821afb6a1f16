/*
 * Shows a list of observations with a select-all checkbox, an empty-state message and a bottom bar
 * that holds one button. CreateUI builds the views in code, with the list, the checkbox and the
 * message all hidden at first. DataLoaded sets the title and texts, passes the delete command to
 * MainActivity, binds the button command, fills the list through UpdateList, and subscribes to the
 * view model's PropertyChanged. From then on, a change to Items rebuilds the list, a change to
 * DeleteAll syncs the checkbox and redraws the rows, and CanDeleteResult is passed on to the
 * activity. Toggling the checkbox runs the view model's delete-all toggle command.
 */
using System;
using System.ComponentModel;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Zaldenia.Android.Base.Base;
using Zaldenia.Android.Lists.Adapters;
using Zaldenia.Android.Lists.UI;
using Zaldenia.Android.UI;
using Zaldenia.Android.Utils;
using Zaldenia.Core;
using Zaldenia.Core.Attributes;
using Vissengids.Core;
using Vissengids.Core.BL;
using Vissengids.Core.ViewModels.Observations;
using welmetro.vissengids.droid.Base;
using welmetro.vissengids.droid.Screens.Common;
using welmetro.vissengids.droid.UI.Elements;
using welmetro.vissengids.droid.UI.ViewHolders;

namespace welmetro.vissengids.droid.Screens.Fragments
{
    [ViewType(ViewType.ObservationList)]
    public class ScanFragment : BaseFragment<ListViewModel>, IAppFragment
    {
        Context _context;
        LinearLayout _view;
        AppSelectAll _selectAll;
        BaseRecyclerView _list;
        GenericRecyclerViewAdapter<Vissengids.Core.BL.Observation, ObservationViewHolder> _adapter;
        TextView _noData;
        AppButton _button;

        protected override View CreateUI(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var context = inflater.Context;

            var view = new LinearLayout(context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent),
                Orientation = Orientation.Vertical
            };
            view.SetBackgroundColor(Colors.BlueLight);

            // A height of 0 with weight 1 makes this area take all the height left over by the
            // bottom bar.
            var content = new LinearLayout(context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 0, 1f),
                Orientation = Orientation.Vertical
            };

			_selectAll = ViewBuilder.CreateView<AppSelectAll>(context, ViewBuilder.Match, ViewBuilder.Wrap, null);
			
			_selectAll.Visibility = ViewStates.Gone;
			// Detaching before attaching keeps at most one subscription of this handler on the
			// checkbox.
			_selectAll.CheckedChange -= OnSelectAllChanged;
			_selectAll.CheckedChange += OnSelectAllChanged;
			
            _list = new BaseRecyclerView(context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent),
                OverScrollMode = OverScrollMode.Never,
                Visibility = ViewStates.Gone
            };
            
            _list.SetLayoutManager(new LinearLayoutManager(context, LinearLayoutManager.Vertical, false));
            _noData = new TextView(context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent),
                Gravity = GravityFlags.Center,
                Visibility = ViewStates.Gone
            };
            
            _noData.SetTextColor(Color.Black);
            _noData.SetFont(Fonts.SemiBold);
            _noData.SetSize(14f);

			content.AddView(_selectAll);
			content.AddView(_list);
			content.AddView(_noData);
			view.AddView(content);
			
			var bottomBar = new LinearLayout(context)
			{
				LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent)
			};
			bottomBar.SetBackgroundColor(Colors.Blue);

			var dp16 = 16.DpToPx();
			bottomBar.SetPadding(dp16, dp16, dp16, dp16);

			_button = new AppButton(context, ButtonType.Default)
			{
				LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent)
			};

			bottomBar.AddView(_button);
			view.AddView(bottomBar);

			_context = context;
			_view = view;
			return view;
        }

        void OnSelectAllChanged(object sender, EventArgs e)
        {
            // The null-conditional call does nothing when the command is null. ViewModel itself
            // must not be null.
            ViewModel.C_ToggleDeleteAll?.Execute();
        }

        protected override void DataLoaded()
        {
            // SetTitle needs a MainActivity host. The cast on the next line has no null check, so
            // a different host activity fails here.
            SetTitle(Activity as MainActivity);
            (Activity as MainActivity).DeleteScanCommand = ViewModel.C_Delete;

            _selectAll.Title = ViewModel.T_SelectAll;
            _noData.Text = ViewModel.T_NoData;

            UpdateList();

			_button.SetCommand(ViewModel.C_NewObservation, null);

			// DataLoaded may run more than once on the same view model. Unsubscribing first keeps
			// OnPropertyChanged attached only once.
			ViewModel.PropertyChanged -= OnPropertyChanged;
            ViewModel.PropertyChanged += OnPropertyChanged;
        }


        void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(ViewModel.Items):
                    UpdateList();
                    break;

                // NotifyDataSetChanged rebinds every visible row, so each observation row can show
                // the new delete-all state.
                case nameof(ViewModel.DeleteAll):
                    _selectAll.Checked = ViewModel.DeleteAll;
                    _adapter.NotifyDataSetChanged();
                    break;
                    
                // The null-conditional call skips the forwarding when the host is not a
                // MainActivity or the fragment is detached.
                case nameof(ViewModel.CanDeleteResult):
                    (Activity as MainActivity)?.CanDeleteResult(ViewModel.CanDeleteResult);
                    break;
            }
        }

        public void SetTitle(MainActivity activity)
        {
            if (string.Equals(activity.TopBar.Title, ViewModel?.Title))
                return;

            activity.TopBar.Title = ViewModel?.Title;
        }
        
        /// <summary>
        /// Each call with items creates a new adapter over the current Items collection rather than
        /// reusing the old one, so a replaced collection is picked up. With items, the checkbox and
        /// list are shown and the message is hidden. Without items, only the message is shown.
        /// </summary>
        void UpdateList()
        {
            if (ViewModel.HasItems)
            {
                // The command properties are read from ViewModel each time a view holder is
                // created. Every row therefore uses whatever tap and delete commands the view
                // model holds at that moment.
                _adapter = new GenericRecyclerViewAdapter<Vissengids.Core.BL.Observation, ObservationViewHolder>(ViewModel.Items, (x) =>
                {
                    return new ObservationViewHolder(x, ViewModel.C_ItemTapped, ViewModel.C_DeleteObservation);
                });

                _list.SetAdapter(_adapter);

                _selectAll.Visibility = ViewStates.Visible;
                _list.Visibility = ViewStates.Visible;
                _noData.Visibility = ViewStates.Gone;
            }
            else
            {
                _selectAll.Visibility = ViewStates.Gone;
                _list.Visibility = ViewStates.Gone;
                _noData.Visibility = ViewStates.Visible;
            }
        }
    }
}
