/*
 * Draws a row of dots for a ViewPager's pages, one dot per adapter item, with the current page's
 * dot using the selected drawable. SetViewPager rebuilds the dots and subscribes to the pager's
 * page selection, and OnPageSelected then moves the highlight. SetViewPager must run before any
 * page selection reaches OnPageSelected.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Zaldenia.Android.Base.UI.ViewPager
{
	public class PageIndicator : LinearLayout
	{
		/// <summary>
		/// Radius is each dot's width and height in dp; Margin is the dp gap to the right of every
		/// dot except the last.
		/// </summary>
		public int Radius = 5;
		public int Margin = 2;

		private Drawable _selectedDot;
		private Drawable _defaultDot;

		private List<View> _dots;

		public PageIndicator(Context context, Drawable selectedDot, Drawable defaultDot) : base(context)
		{
			_selectedDot = selectedDot;
			_defaultDot = defaultDot;
		}

		public void SetViewPager(global::Android.Support.V4.View.ViewPager viewPager, int position = 0)
		{
			this.SetGravity(GravityFlags.Center);

			var count = viewPager.Adapter.Count;
			RemoveAllViews();
			_dots = new List<View>();
			for (int i = 0; i < count; i++)
			{
				var view = new View(this.Context);
				var layoutParams = new LinearLayout.LayoutParams(DpToPx(Radius), DpToPx(Radius));
				if (i != count - 1)
					layoutParams.SetMargins(0, 0, DpToPx(Margin), 0);

				view.LayoutParameters = layoutParams;
				view.Background = _defaultDot;
				if (i == 0 && position == 0 || (position == i && position != 0))
					view.Background = _selectedDot;

				this.AddView(view);
				_dots.Add(view);
			}

			// Unsubscribing first keeps a repeated call on the same pager from adding a second
			// handler.
			viewPager.PageSelected -= OnPageSelected;
			viewPager.PageSelected += OnPageSelected;
		}
		
		private void OnPageSelected(object sender, global::Android.Support.V4.View.ViewPager.PageSelectedEventArgs e)
		{
			foreach (var dot in _dots)
			{
				dot.Background = _defaultDot;
			}
			_dots[e.Position].Background = _selectedDot;
		}

		private static int DpToPx(int dp)
		{
			// The result is truncated: at density 1.5 a 5 dp radius gives 7.5, stored as 7 px.
			return (int) (dp*global::Android.App.Application.Context.Resources.DisplayMetrics.Density);
		}

	}
}
