/*
 * The list view of the screens.
 */
using Android.Content;
using Android.Support.V7.Widget;

namespace Zaldenia.Android.Lists.UI
{
    public class BaseRecyclerView : RecyclerView
    {
        public BaseRecyclerView(Context context) : base(context)
        {
        }
    }
}
