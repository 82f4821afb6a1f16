/*
 * The views of one list item, filled for the item at a position.
 */
using Android.Content;
using Android.Support.V7.Widget;
using Android.Views;

namespace Zaldenia.Android.Lists.ViewHolders
{
    public abstract class GenericRecyclerViewHolder<T> : RecyclerView.ViewHolder
    {
        protected GenericRecyclerViewHolder(View itemView) : base(itemView)
        {
        }

        public abstract void ConfigureItem(T data, int position, int count, int selected, Context context, RecyclerView.Adapter adapter);
    }
}
