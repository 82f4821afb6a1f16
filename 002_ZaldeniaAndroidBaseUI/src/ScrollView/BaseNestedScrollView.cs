/*
 * Stacks views in one vertical column that scrolls as a whole. Init makes a vertical LinearLayout
 * the scroll view's single direct child. AddView, SetGravity and SetDescendantFocusability then
 * act on that holder rather than on the scroll view.
 */
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.Runtime;
using Android.Support.V4.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Zaldenia.Android.Base.UI.ScrollView
{
    public class BaseNestedScrollView : NestedScrollView
    {
        Context _context = null;
        private LinearLayout _holder = null;
        public BaseNestedScrollView(Context context) : base(context)
        {
            Init(context);
        }



        private void Init(Context context)
        {

            _context = context;

            LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            OverScrollMode = OverScrollMode.Never;


            _holder = new LinearLayout(_context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent),
                Orientation = Orientation.Vertical

            };
            // base.AddView is needed here because AddView below sends views to the holder. This
            // call is the one place the scroll view itself gets a child.
            base.AddView(_holder);
        }

        public void SetDescendantFocusability(DescendantFocusability df)
        {
            _holder.DescendantFocusability = df;
        }

        /// <summary>
        /// Declared with new, not override, so the redirect applies only when called through this
        /// type. A call through a NestedScrollView or ViewGroup reference reaches the base method.
        /// </summary>
        public new void AddView(View view)
        {
            _holder.AddView(view);
        }

        public void SetGravity(GravityFlags flags)
        {
            _holder.SetGravity(flags);
        }
    }
}
