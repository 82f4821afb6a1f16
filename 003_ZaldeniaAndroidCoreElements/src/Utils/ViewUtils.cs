/*
 * Type-based lookup of Android views: FindType matches a view's exact type or any subclass of it,
 * and FindView searches a ViewGroup depth-first for the first descendant that matches.
 */
using Android.Views;
using Android.Widget;

namespace Zaldenia.Android.CoreElements.Utils
{
    public static class ViewUtils
    {
        public static bool FindType(View view, System.Type type)
        {
            return view.GetType() == type ||
                   view.GetType().IsSubclassOf(type);
        }

        public static View FindView(ViewGroup parent, System.Type type)
        {
            // Children are scanned in index order, and a matching child is returned before its own
            // children are searched. A non-matching group is searched fully before its next
            // sibling. Returns null when nothing matches or the parent has no children.
            for (var i = 0; i < parent.ChildCount; i++)
            {
                var view = parent.GetChildAt(i);

                var isViewGroup = IsViewGroup(view);

                if (FindType(view, type))
                {
                    return view;
                }

                if (isViewGroup)
                {
                    var viewResult = FindView(view as ViewGroup, type);

                    if (viewResult != null)
                    {
                        return viewResult;
                    }
                }
            }

            return null;
        }

        private static bool IsViewGroup(View view)
        {
            return FindType(view, typeof(ViewGroup)) ||
                    FindType(view, typeof(RelativeLayout)) ||
                    FindType(view, typeof(LinearLayout)) ||
                    FindType(view, typeof(FrameLayout));
        }
    }
}
