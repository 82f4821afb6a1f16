/*
 * Builds and fills a screen that shows an HTML page from the view model: a scrolling column with a
 * header image, a thin divider and a web view. CreateUI builds the views in code and stores the
 * image and web view in fields. DataLoaded reads those fields, so CreateUI must have run first.
 * DataLoaded sets the top bar title, waits 100 ms, shows the image only when the page type is
 * Info, and loads the view model's HTML into the web view.
 */
using System;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Vissengids.Core;
using Vissengids.Core.ViewModels.Common;
using Zaldenia.Android.Base.Base;
using Zaldenia.Android.CoreElements.Common;
using Zaldenia.Android.UI;
using welmetro.vissengids.droid.Base;
using welmetro.vissengids.droid.Screens.Common;
using welmetro.vissengids.droid.UI.Elements;
using Zaldenia.Core.Attributes;

namespace welmetro.vissengids.droid.Screens.Fragments
{
    [ViewType(ViewType.Html)]
    public class HtmlFragment : BaseFragment<HtmlViewModel>, IAppFragment
    {
        Context _context;
        LinearLayout _view;
        ImageView _image;
        WebView _html;

        protected override View CreateUI(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var context = inflater.Context;

            var view = new LinearLayout(context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent),
                Orientation = Orientation.Vertical
            };
            view.SetBackgroundColor(Colors.BlueLight);

            var scroll = new ScrollView(context) { LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent) };

            var content = new LinearLayout(context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent),
                Orientation = Orientation.Vertical
            };

            ImageView image;
            WebView html;

            // The header image has a fixed height of 200 dp, converted to pixels. It starts Gone
            // so that it stays hidden unless DataLoaded finds the Info page type.
            image = new ImageView(context) { LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 200.DpToPx()) };
            image.SetBackgroundColor(Color.White);
            image.SetImageDrawable(Drawables.ImageSoltaRa);
            image.Visibility = ViewStates.Gone;
            // WrapContent height lets the web view grow to fit its page, so the outer ScrollView
            // does the scrolling. The transparent background lets the light blue root colour show
            // through.
            html = new WebView(context) { LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent) };
            html.SetBackgroundColor(Color.Transparent);

            content.AddView(image);
            content.AddView(new AppDivider(context, Colors.BlueLight, 1));
            content.AddView(html);
            scroll.AddView(content);
            view.AddView(scroll);

            _html = html;
            _image = image;
            _view = view;
            _context = context;
            return view;
        }
        
        /// <summary>
        /// Because this is async void, the caller gets control back at the await. The visibility
        /// change and HTML load run afterwards on the captured context, and any exception thrown
        /// there is not returned to the caller.
        /// </summary>
        protected override async void DataLoaded()
        {
            // SetTitle reads activity.TopBar directly, so the host activity must be a
            // MainActivity.
            SetTitle(Activity as MainActivity);

            await Task.Delay(100);
            _image.Visibility = ViewModel.PageType == HtmlPages.Info ? ViewStates.Visible : ViewStates.Gone;
            _html.LoadHtml(ViewModel.Html);
        }

        public void SetTitle(MainActivity activity)
        {
            // The static string.Equals treats two nulls as equal, so nothing is assigned when the
            // title already matches. A null ViewModel gives a null title, which then clears the
            // top bar text.
            if (string.Equals(activity.TopBar.Title, ViewModel?.Title))
                return;

            activity.TopBar.Title = ViewModel?.Title;
        }
    }
}
