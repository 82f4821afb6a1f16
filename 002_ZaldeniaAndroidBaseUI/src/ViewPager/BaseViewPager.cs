/*
 * ViewPager whose swiping can be switched off: with PagingEnabled false it neither handles nor
 * intercepts touches, so child views still receive them.
 */
using Android.Content;
using Android.Views;

namespace Zaldenia.Android.Base.UI.ViewPager
{
	public class BaseViewPager : global::Android.Support.V4.View.ViewPager
	{
		public bool PagingEnabled { get; set; }

		public BaseViewPager(Context context) : base(context)
		{
			PagingEnabled = true;
		}

		public override bool OnTouchEvent(MotionEvent e)
		{
			return PagingEnabled && base.OnTouchEvent(e);
		}

		public override bool OnInterceptTouchEvent(MotionEvent ev)
		{
			return PagingEnabled && base.OnInterceptTouchEvent(ev);
		}
	}
}
