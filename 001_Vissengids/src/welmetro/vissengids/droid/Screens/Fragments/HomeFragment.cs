/*
 * Builds the main list screen in code: a search box at the top, a content area that shows either
 * the fish list or a no-data message, and a footer. Input from the search box, the footer and the
 * host activity's top bar is passed to the view model as commands. Each of those handlers then
 * calls UpdateList, which rebuilds the adapter from the view model's current state. DataLoaded
 * fills in the texts, subscribes to the top bar and builds the list for the first time. The list
 * is one flat sequence in which each group's title is followed by that group's items, and taps are
 * mapped back to that same sequence by position.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Support.V7.Widget;
using Android.Widget;
using welmetro.vissengids.droid.Screens.Common;
using welmetro.vissengids.droid.UI.Elements;
using welmetro.vissengids.droid.UI.ViewHolders;
using Zaldenia.Android.Base.Base;
using Zaldenia.Android.Lists.Adapters;
using Zaldenia.Android.Lists.UI;
using Zaldenia.Android.UI;
using Zaldenia.Android.Utils;
using Zaldenia.Core.Attributes;
using Zaldenia.Core.BL.Contracts;
using Vissengids.Core;
using Vissengids.Core.ViewModels.Main;

namespace welmetro.vissengids.droid.Screens.Fragments
{
    [ViewType(ViewType.Main)]
    public class HomeFragment : BaseFragment<MainViewModel>
    {
        #region DATA
        /// <summary>
        /// Taken from the inflater in CreateUI and used to construct every child view.
        /// </summary>
        private Context _context;
        #endregion

        #region UI
        private LinearLayout _view;
        private AppSearch _search;
        private BaseRecyclerView _list;
        /// <summary>
        /// Replaced on every UpdateList call. The element type is object because group titles and
        /// fish items sit in the same flat sequence.
        /// </summary>
        private GenericRecyclerViewAdapter<object, FishViewHolder> _adapter;
        private TextView _noData;
        private AppMainFooter _footer;
        #endregion

        /// <summary>
        /// Builds the whole view tree. It must run before DataLoaded, because DataLoaded and
        /// UpdateList write to _search, _noData, _footer and _list.
        /// </summary>
        protected override View CreateUI(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            _context = inflater.Context;

            #region WRAPPER
            _view = new LinearLayout(_context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent),
                Orientation = Orientation.Vertical
            };
            #endregion

            #region SEARCH
            _search = new AppSearch(_context);
            // Removing the handler before adding it keeps at most one subscription. On a freshly
            // created control the removal does nothing.
            _search.OnTextChanged -= OnTextChanged;
            _search.OnTextChanged += OnTextChanged;
            _search.OnClearText -= OnTextCleared;
            _search.OnClearText += OnTextCleared;

            _view.AddView(_search);
            #endregion

            #region CONTENT
            // A height of 0 with weight 1 gives this area all the vertical space left between the
            // search box and the footer.
            var content = new LinearLayout(_context)
            {
                 LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent,0,1)
                 ,Orientation = Orientation.Vertical
            };

                //List
                _list = new BaseRecyclerView(_context)
                {LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent),
                    OverScrollMode = OverScrollMode.Never,
                    Visibility = ViewStates.Gone
                };
                
                _list.SetLayoutManager(new LinearLayoutManager(_context, LinearLayoutManager.Vertical, false));
                // The list and the no-data text both start Gone, and UpdateList makes exactly one
                // of them visible.
                content.AddView(_list);

                //NoData
                _noData = new TextView(_context)
                {
                    LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent),
                    Gravity = GravityFlags.Top | GravityFlags.CenterHorizontal,
                    Visibility = ViewStates.Gone
                };

                // Leaves a 16dp gap above the no-data message.
                _noData.SetPadding(0, 16.DpToPx(), 0, 0);
                _noData.SetTextColor(Color.Black);
                _noData.SetFont(Fonts.SemiBold);
                _noData.SetSize(14);

                content.AddView(_noData);

            _view.AddView(content);
            #endregion

            #region FOOTER
            _footer = new AppMainFooter(_context);
            // There are two OnTypeClicked overloads, and the compiler binds the one whose second
            // parameter matches this event's argument type.
            _footer.OnTypeClicked -= OnTypeClicked;
            _footer.OnTypeClicked += OnTypeClicked;

            _view.AddView(_footer);
            
            #endregion

            return _view;
        }

        /// <summary>
        /// Handles a SortType choice by forwarding it to C_SetSortMode and rebuilding the list so
        /// the new order shows.
        /// </summary>
        private void OnTypeClicked(object sender, SortType e)
        {
            ViewModel.C_SetSortMode?.Execute(e);
            UpdateList();
        }

        /// <summary>
        /// Handles a FishType choice by forwarding it to C_SetFishType and rebuilding the list.
        /// </summary>
        private void OnTypeClicked(object sender, FishType e)
        {
            ViewModel.C_SetFishType?.Execute(e);
            UpdateList();
        }

        /// <summary>
        /// A cleared search box is forwarded as an empty query string, and then the list is
        /// rebuilt.
        /// </summary>
        private void OnTextCleared(object sender, System.EventArgs e)
        {
            ViewModel.C_UpdateSearchQuery?.Execute("");
            UpdateList();
        }
        
        /// <summary>
        /// Every text change sends the full current text as the query and rebuilds the whole
        /// adapter.
        /// </summary>
        private void OnTextChanged(object sender, string e)
        {
            ViewModel.C_UpdateSearchQuery?.Execute(e);
            UpdateList();
        }

        /// <summary>
        /// Runs once the view model's data is ready. It treats the host as MainActivity and routes
        /// that activity's top-bar type events to the matching OnTypeClicked overload.
        /// </summary>
        protected override void DataLoaded()
        {
            #region TOP BAR
            (Activity as MainActivity)?.SetSortTexts(ViewModel.T_OrderAbc, ViewModel.T_OrderFamily);
            (Activity as MainActivity).TopBar.OnTypeClicked -= OnTypeClicked;
            (Activity as MainActivity).TopBar.OnTypeClicked += OnTypeClicked;
            #endregion

            #region SEARCH
            _search.EditHint = ViewModel.T_Search;
            // Puts the view model's current query back into the box, so the text shown matches the
            // query in effect.
            _search.Text = ViewModel.SearchQuery;
            #endregion

            #region NO DATA
            _noData.Text = ViewModel.T_NoData;
            #endregion

            #region FOOTER
            _footer.FreshText = ViewModel.T_FreshWater;
            _footer.SaltText = ViewModel.T_SaltWater;
            #endregion

            // Builds the list for the first time, after all the texts are in place.
            UpdateList();
        }

        /// <summary>
        /// Rebuilds rather than updates: each call creates a new adapter over a fresh GetFishList
        /// enumeration and swaps it in. When HasItems is false, the previous adapter stays
        /// attached, but the list is hidden and the no-data text is shown.
        /// </summary>
        private void UpdateList()
        {
            if (ViewModel.HasItems)
            {
                _adapter = new GenericRecyclerViewAdapter<object, FishViewHolder>(GetFishList(), (x) =>
                {
                return new FishViewHolder(x);
                });

                // The adapter is new on every call, so the removal only keeps the pattern
                // consistent and leaves exactly one ItemClick handler.
                _adapter.ItemClick -= OnItemClick;
                _adapter.ItemClick += OnItemClick;

                _list.SetAdapter(_adapter);
                _list.Visibility = ViewStates.Visible;
                _noData.Visibility = ViewStates.Gone;
            }
            else
            {
                _list.Visibility = ViewStates.Gone;
                _noData.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// Position e counts the group titles as well as the items. For example, group A with items
        /// a1 and a2 and group B with item b1 give [A title, a1, a2, B title, b1]. Then e = 2
        /// executes C_ItemTapped with a2, e = 3 with B's title, and e = 5 or more is ignored.
        /// </summary>
        private void OnItemClick(object sender, int e)
        {
            // Enumerates the sequence again, so positions line up with the adapter only while
            // ViewModel.Items is unchanged since the last UpdateList.
            var items = GetFishList().ToArray();

            if (e <= items.Count() - 1)
            {
                ViewModel.C_ItemTapped?.Execute(items.ElementAt(e)); 
            }
        }

        /// <summary>
        /// A lazy iterator: for each wrapper it yields ListDisplayTitle, then the ListItems of that
        /// wrapper viewed as IListWrapper. Each call walks ViewModel.Items afresh.
        /// </summary>
        private IEnumerable<object> GetFishList()
        {
            foreach (var wrapper in ViewModel.Items)
            {
                yield return wrapper.ListDisplayTitle;
              
                foreach (var item in (wrapper as IListWrapper)?.ListItems)
                {
                    yield return item;
                }
            }
        }
    }
}
