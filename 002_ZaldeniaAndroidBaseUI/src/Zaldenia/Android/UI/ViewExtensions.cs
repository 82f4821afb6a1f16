/*
 * Sizes, margins, weights and alignment of views built in code.
 */
using System;
using Android.App;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Zaldenia.Android.UI
{
    /// <summary>
    /// The horizontal and vertical choices that AlignToParent maps to RelativeLayout rules.
    /// </summary>
    public static class ViewProperties
    {
        public enum XAlign
        {
            Left,
            Center,
            Right
        }

        public enum YAlign
        {
            Top,
            Center,
            Bottom
        }
    }

    public static class ViewExtensions
    {
        public static int DpToPx(this int dp)
        {
            // Scales by the application's display density and truncates the result. Example: 16 dp
            // at density 2.0 gives 32 px, and 1 dp at 1.5 gives 1 px.
            return (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, dp, Application.Context.Resources.DisplayMetrics);
        }

        public static void SetMarginLeft(this View view, int px)
        {
            // Nothing happens when the view's layout params have no margins; assigning them back
            // makes the view lay out again.
            if (view.LayoutParameters is ViewGroup.MarginLayoutParams margins)
            {
                margins.LeftMargin = px;
                view.LayoutParameters = margins;
            }
        }

        public static void SetMarginRight(this View view, int px)
        {
            if (view.LayoutParameters is ViewGroup.MarginLayoutParams margins)
            {
                margins.RightMargin = px;
                view.LayoutParameters = margins;
            }
        }

        public static void SetWeight(this View view, float weight)
        {
            // Works only with LinearLayout params, such as the ones ViewBuilder.CreateView sets.
            if (view.LayoutParameters is LinearLayout.LayoutParams linear)
            {
                linear.Weight = weight;
                view.LayoutParameters = linear;
            }
        }

        public static void SetPadding(this View view, int horizontal, int vertical)
        {
            // The horizontal value goes to the left and right sides, the vertical value to the top
            // and bottom.
            view.SetPadding(horizontal, vertical, horizontal, vertical);
        }

        /// <summary>
        /// Places a view in a RelativeLayout against its parent's sides or centre.
        /// </summary>
        public static void AlignToParent(this View view, ViewProperties.XAlign x, ViewProperties.YAlign y)
        {
            if (view.LayoutParameters is RelativeLayout.LayoutParams relative)
            {
                // Center is used for any value other than Left or Right. AddRule adds rules rather
                // than replacing them, so a rule from an earlier call stays in place.
                relative.AddRule(x == ViewProperties.XAlign.Left ? LayoutRules.AlignParentLeft : x == ViewProperties.XAlign.Right ? LayoutRules.AlignParentRight : LayoutRules.CenterHorizontal);
                relative.AddRule(y == ViewProperties.YAlign.Top ? LayoutRules.AlignParentTop : y == ViewProperties.YAlign.Bottom ? LayoutRules.AlignParentBottom : LayoutRules.CenterVertical);
                view.LayoutParameters = relative;
            }
        }

        /// <summary>
        /// Runs the action on the target and returns the same target, so a view can be set up
        /// inside one expression, e.g. CreateView&lt;TextView&gt;(...).Do(t =&gt; t.Text = "x").
        /// </summary>
        public static T Do<T>(this T target, Action<T> action)
        {
            action(target);
            return target;
        }
    }
}
