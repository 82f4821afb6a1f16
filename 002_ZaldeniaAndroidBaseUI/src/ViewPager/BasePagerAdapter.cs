/*
 * Feeds a ViewPager with one page view per item of an observable collection. Each page is built by
 * reflection from the activity and the item, added to the container and tracked by position in
 * Views until the pager destroys it. Count is zero while the collection is null.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Android.Views;
using Java.Lang;
using Java.Util;

namespace Zaldenia.Android.Base.UI.ViewPager
{
	public class BasePagerAdapter<TActivity, TItem, TPage> : global::Android.Support.V4.View.PagerAdapter
		where TPage : ViewGroup
	{

		private TActivity _activity;
		private ObservableCollection<TItem> _items;

		protected Dictionary<int, View> Views;
		public override bool IsViewFromObject(View view, Java.Lang.Object @object)
		{
			return view == @object;
		}

		public override int Count => _items?.Count ?? 0;

		public BasePagerAdapter(TActivity activity, ObservableCollection<TItem> items)
		{
			_activity = activity;
			_items = items;
			Views = new Dictionary<int, global::Android.Views.View>();
		}

		public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
		{
			var item = _items[position];
			// TPage needs a public constructor whose two parameters accept a TActivity and a
			// TItem, otherwise CreateInstance throws.
			var pageInstance = System.Activator.CreateInstance(typeof(TPage), _activity, item) as TPage;
			container.AddView(pageInstance);
			Views[position] = pageInstance;
			return pageInstance;
		}

		public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
		{
			container.RemoveView((View)@object);
			Views.Remove(position);
		}
	}
}
