/*
 * Main screen: a slide-out left menu wraps a fragment container, with a top bar above it and a
 * dismissible intro overlay drawn over everything. CreateUI builds all views. DataLoaded later
 * binds the view model's menu items to the list that LeftMenu created. Navigation swaps fragments
 * through a FragmentSwitcher and sets top bar actions by fragment type. Back presses first close
 * the menu, then return to HomeFragment, and only then reach the base behaviour. The menu's open
 * state is cached so the title animation runs only when that state actually flips.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using welmetro.vissengids.droid.Base;
using welmetro.vissengids.droid.Screens.Fragments;
using welmetro.vissengids.droid.UI.Elements;
using welmetro.vissengids.droid.UI.ViewHolders;
using Zaldenia.Android.Base.Base;
using Zaldenia.Android.Base.Contracts;
using Zaldenia.Android.Base.FragmentManager;
using Zaldenia.Android.Base.UI.SlideMenu;
using Zaldenia.Android.Lists.Adapters;
using Zaldenia.Android.Lists.UI;
using Zaldenia.Android.UI;
using Zaldenia.Android.Utils;
using Zaldenia.Core.Attributes;
using Zaldenia.Core.Commands;
using Zaldenia.Core.Controllers;
using MoreLinq;
using System;
using welmetro.vissengids.droid.Helpers.ShareWithApp;
using Vissengids.Core;
using Vissengids.Core.BL.Helpers;
using Vissengids.Core.ViewModels.Main;

namespace welmetro.vissengids.droid.Screens.Common
{
    [Activity(Theme = "@style/MyTheme", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges =
        ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize, WindowSoftInputMode = SoftInput.AdjustNothing)]
    [ViewType(ViewType.Main)]
    public class MainActivity : MenuActivity<MainViewModel>
    {
        /// <summary>
        /// The root is a RelativeLayout so the intro overlay, added last, draws on top of the
        /// content.
        /// </summary>
        private RelativeLayout _view;
        private AppNavigationBar _topBar;
        public AppNavigationBar TopBar => _topBar;

        private SlideMenuView _slideMenu;
        private BaseRecyclerView _list;
        private GenericRecyclerViewAdapter<MenuItem, MenuViewHolder> _adapter;
        private LinearLayout _container;
        private FragmentSwitcher _switcher;
        private LinearLayout _intro;
        /// <summary>
        /// Last menu state handled by OnPositionChanged; it is compared with the live state so only
        /// transitions are handled.
        /// </summary>
        private bool _isLeftMenuOut;

        protected override void CreateUI(Bundle savedInstanceState = null)
        {
            _view = new RelativeLayout(this)
            {
                LayoutParameters = new LinearLayout.LayoutParams(-1, -1)
            };

            var content = new LinearLayout(this)
            {
                LayoutParameters = new RelativeLayout.LayoutParams(-1, -1),
                Orientation = Orientation.Vertical
            };

            _topBar = new AppNavigationBar(this, true)
            {
                LayoutParameters = new LinearLayout.LayoutParams(-1, -2)
            };

            content.AddView(_topBar);

            _slideMenu = new SlideMenuView(this)
            {
                LayoutParameters = new RelativeLayout.LayoutParams(-1, -1),
            };

            // Only the left menu is used; RightMenu supplies an empty layout.
            _slideMenu.SetRightEnabled(false);
            // Arguments evaluate left to right, so MainContent creates _switcher and LeftMenu
            // creates _list during this call. DataLoaded and OnNavigation depend on both existing.
            _slideMenu.SetContent(MainContent(), LeftMenu(), RightMenu(), 0, 0, SlideMenuView.SlideMode.Left);
            _slideMenu.SetBackgroundColor(Color.Transparent);

            _topBar.SetMenuNavigation(_slideMenu.ToggleLeftMenu);
            _topBar.SetScanner(OpenScanner);
            // Removing before adding ensures the handler is attached only once to this menu.
            _slideMenu.OnPositionChanged -= OnPositionChanged;
            _slideMenu.OnPositionChanged += OnPositionChanged;

            content.AddView(_slideMenu);
            _view.AddView(content);

            // All intro sizes derive from 8dp: left padding 9×8 = 72dp, image 4×8 by 2×8 =
            // 32×16dp, and top padding a separate 44dp.
            var padding = ViewExtensions.DpToPx(8);
            // Clickable makes the overlay absorb touches so the screen beneath cannot be used
            // while it shows. It starts Gone, and DataLoaded decides whether to show it.
            _intro = new LinearLayout(this)
            {
                LayoutParameters = new RelativeLayout.LayoutParams(-1, -1),
                Orientation = Orientation.Vertical,
                Clickable = true,
                Visibility = ViewStates.Gone
            };
            // ARGB white with alpha 0x90, which is 144 of 255, so about 56% opaque.
            _intro.SetBackgroundColor(Color.ParseColor("#90FFFFFF"));
            _intro.SetPadding(padding * 9, ViewExtensions.DpToPx(44), padding, 0);

            var swirl = new LinearLayout(this)
            {
                LayoutParameters = new LinearLayout.LayoutParams(-1, -2),
                Orientation = Orientation.Horizontal
            };
            // The weight-1 empty view takes the spare width, which pushes the image to the right
            // end of the row.
            var nothing = new View(this)
            {
                LayoutParameters = new LinearLayout.LayoutParams(0, -1, 1f)
            };
            var image = new ImageView(this)
            {
                LayoutParameters = new LinearLayout.LayoutParams(padding * 4, padding * 2)
            };
            image.SetColorFilter(Colors.BlueDark);
            image.SetImageDrawable(Drawables.IconIntro);

            swirl.AddView(nothing);
            swirl.AddView(image);

            var buttonOverlay = new LinearLayout(this)
            {
                LayoutParameters = new LinearLayout.LayoutParams(-1, -2),
                Orientation = Orientation.Horizontal,
            };
            (buttonOverlay.LayoutParameters as LinearLayout.LayoutParams)?.SetMargins(0, -ViewExtensions.DpToPx(1), 0, 0);
            buttonOverlay.SetBackgroundColor(Colors.BlueDark);
            buttonOverlay.SetPadding(padding, padding, padding, padding);

            var closeImage = new ImageView(this)
            {
                LayoutParameters = new LinearLayout.LayoutParams(ViewExtensions.DpToPx(20), ViewExtensions.DpToPx(20))
            };
            (closeImage.LayoutParameters as LinearLayout.LayoutParams)?.SetMargins(0, 0, ViewExtensions.DpToPx(4), 0);
            closeImage.SetColorFilter(Color.White);
            closeImage.SetImageDrawable(Drawables.IconClose);
            // Unsubscribe-then-subscribe keeps a single Click handler on this image.
            closeImage.Click -= OnCloseIntroClick;
            closeImage.Click += OnCloseIntroClick;

            var textView = new TextView(this)
            {
                LayoutParameters = new LinearLayout.LayoutParams(-1, -2),
            };
            textView.SetTextColor(Color.White);
            TextUtils.SetFont(textView, Fonts.Regular);
            TextUtils.SetSize(textView, 14f);
            // The text is read during CreateUI, so ViewModel must already be set at that point;
            // LeftMenu reads DisplayVersion the same way.
            textView.Text = ViewModel.T_FileObservationIntro;

            buttonOverlay.AddView(closeImage);
            buttonOverlay.AddView(textView);

            _intro.AddView(swirl);
            _intro.AddView(buttonOverlay);

            _view.AddView(_intro);

            SetStatusBarColor(Colors.StatusBar);
            SetContentView(_view);
        }

        protected override void DataLoaded()
        {
            base.DataLoaded();

            // A new adapter is built each time data loads; the lambda wraps each item view in a
            // MenuViewHolder.
            _adapter = new GenericRecyclerViewAdapter<MenuItem, MenuViewHolder>(ViewModel.MenuItems, v => new MenuViewHolder(v));
            _adapter.ItemClick -= OnItemClick;
            _adapter.ItemClick += OnItemClick;
            _list.SetAdapter(_adapter);

            // The intro shows only while HasSeenObservationIntro is false.
            _intro.Visibility = ViewModel.HasSeenObservationIntro ? ViewStates.Gone : ViewStates.Visible;
        }

        private void OnCloseIntroClick(object sender, EventArgs e)
        {
            // Runs the close command if one is set, then hides the overlay directly rather than
            // waiting for another DataLoaded.
            ViewModel.C_CloseObservationIntro?.Execute();
            _intro.Visibility = ViewStates.Gone;
        }

        private void OnImageSelected(object sender, MediaInteractionPickedEventArgs e)
        {
            ViewModel.CameraHelper.OnFileSelected(e);
        }

        private void OnItemClick(object sender, int e)
        {
            // e is the tapped position, which indexes the same MenuItems list the adapter was
            // built from.
            ViewModel.C_MenuItemTapped?.Execute(ViewModel.MenuItems[e]);
        }

        public override void OnBackPressed()
        {
            // Back handling order: first close an open menu, then go home from any other fragment,
            // and only on home with the menu closed fall through to the base class.
            if (_slideMenu.LeftMenuOut)
            {
                _slideMenu.CloseAll();
                return;
            }

            if (CurrentFragment.GetType() != typeof(HomeFragment))
            {
                // The top bar icon is re-animated to match the cached menu state after returning
                // home.
                ViewModel.C_GoHome?.Execute();
                _topBar.LeftMenuAnimation(_isLeftMenuOut, CurrentFragment);
                return;
            }

            base.OnBackPressed();
        }

        private void OnPositionChanged(object sender, float e)
        {
            // Position events fire for every slide offset, so this check limits the work to
            // open/closed flips. A drag from closed to open fires many events, but only the one
            // where LeftMenuOut turns true reaches the body.
            if (_isLeftMenuOut != _slideMenu.LeftMenuOut)
            {
                _isLeftMenuOut = _slideMenu.LeftMenuOut;

                // When the menu opens, the title animates to 0, switches to the menu title, and
                // animates back to 1. When it closes, the current fragment restores its own title
                // if it implements IAppFragment.
                RunOnUiThread(async () =>
                {
                    if (_isLeftMenuOut)
                    {
                        await _topBar.AnimateTitle(0);
                        _topBar.Title = ViewModel.T_Menu_Title;
                        await _topBar.AnimateTitle(1);
                    }
                    else
                    {
                        (CurrentFragment as IAppFragment)?.SetTitle(this);
                    }
                });

                // Runs right away on the calling thread, outside the posted lambda.
                _topBar.LeftMenuAnimation(_isLeftMenuOut, CurrentFragment);
            }
        }

        private ViewGroup LeftMenu()
        {
            var view = new LinearLayout(this)
            {
                LayoutParameters = new LinearLayout.LayoutParams(-1, -1),
                Orientation = Orientation.Vertical
            };

            view.SetBackgroundColor(Colors.BlueDark);
            // _list must exist before DataLoaded, which gives it its adapter.
            _list = new BaseRecyclerView(this)
            {
                LayoutParameters = new LinearLayout.LayoutParams(-1, 0, 1f),
                OverScrollMode = OverScrollMode.Never
            };

            _list.SetLayoutManager(new LinearLayoutManager(this, (int)Orientation.Vertical, false));
            view.AddView(_list);

            var versionView = new TextView(this)
            {
                LayoutParameters = new LinearLayout.LayoutParams(-1, -2),
                Gravity = GravityFlags.Right
            };
            (versionView.LayoutParameters as LinearLayout.LayoutParams)?.SetMargins(ViewExtensions.DpToPx(8), ViewExtensions.DpToPx(8), ViewExtensions.DpToPx(8), ViewExtensions.DpToPx(8));
            TextUtils.SetSize(versionView, 10);
            TextUtils.SetFont(versionView, Fonts.Regular);
            versionView.SetTextColor(Colors.Blue);
            // The version text is read while building the menu, as part of CreateUI.
            versionView.Text = ViewModel.DisplayVersion;

            view.AddView(versionView);
            return view;
        }

        private ViewGroup MainContent()
        {
            // Fragments are placed into a container by view id, so the container gets a generated
            // one.
            _container = new LinearLayout(this)
            {
                LayoutParameters = new RelativeLayout.LayoutParams(-1, -1),
                Id = View.GenerateViewId()
            };

            _switcher = new FragmentSwitcher(this, _container);
            return _container;
        }

        private ViewGroup RightMenu()
        {
            return new LinearLayout(this)
            {
                LayoutParameters = new LinearLayout.LayoutParams(-1, -1)
            };
        }

        public override void OnNavigation(IBaseFragment fragment, string title = "")
        {
            // Every navigation closes the menu before the new fragment is shown.
            _slideMenu?.CloseAll();
            _switcher?.SetFragment(fragment as Android.Support.V4.App.Fragment);

            // Top bar actions depend on the exact fragment type: HomeFragment gets the scanner,
            // and ScanFragment gets delete.
            if (fragment.GetType() == typeof(HomeFragment))
            {
                _topBar.SetScanner(OpenScanner);
            }

            if (fragment.GetType() == typeof(ScanFragment))
            {
                _topBar.SetDelete(DoDelete);
            }
        }

        protected override Type DefaultFragmentType => typeof(HomeFragment);

        public void SetSortTexts(string abc, string family)
        {
            _topBar.AbcText = abc;
            _topBar.FamilyText = family;
        }

        private void OpenScanner()
        {
            // The scanner acts only on the home fragment with the menu closed; other taps are
            // ignored.
            if (CurrentFragment.GetType() == typeof(HomeFragment) && !_slideMenu.LeftMenuOut)
            {
                ViewModel.C_OpenFileObservation?.Execute();
            }
        }

        /// <summary>
        /// Assigned by other code; DoDelete does nothing while it is null.
        /// </summary>
        public ZaldeniaCommand DeleteScanCommand { get; set; }

        private void DoDelete()
        {
            DeleteScanCommand?.Execute();
        }

        public void CanDeleteResult(bool canDelete)
        {
            // Forwards whether deleting is possible to the top bar's delete action.
            _topBar.CanDelete(canDelete);
        }
    }
}
