/*
 * Views made in code with their size in a LinearLayout.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Zaldenia.Android.UI
{
    public static class ViewBuilder
    {
        public const int Match = ViewGroup.LayoutParams.MatchParent;
        public const int Wrap = ViewGroup.LayoutParams.WrapContent;

        /// <summary>
        /// A new view of type T with the width and height given, added to the parent when there is one.
        /// </summary>
        public static T CreateView<T>(Context context, int width, int height, ViewGroup parent = null) where T : View
        {
            var view = (T)Activator.CreateInstance(typeof(T), context);
            view.LayoutParameters = new LinearLayout.LayoutParams(width, height);
            parent?.AddView(view);
            return view;
        }
    }
}
