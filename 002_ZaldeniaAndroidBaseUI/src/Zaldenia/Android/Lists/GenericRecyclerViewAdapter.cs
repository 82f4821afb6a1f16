/*
 * A list of items shown by view holders of one kind; a tap on an item reports its position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Zaldenia.Android.Lists.ViewHolders;

namespace Zaldenia.Android.Lists.Adapters
{
    /// <summary>
    /// The items are kept as given and enumerated again on every count and bind, so the list shows
    /// the collection's contents at that moment.
    /// </summary>
    public class GenericRecyclerViewAdapter<TItem, TViewHolder> : RecyclerView.Adapter where TViewHolder : GenericRecyclerViewHolder<TItem>
    {
        private readonly IEnumerable<TItem> _items;
        private readonly Func<View, TViewHolder> _createViewHolder;

        public event EventHandler<int> ItemClick;

        public GenericRecyclerViewAdapter(IEnumerable<TItem> items, Func<View, TViewHolder> createViewHolder)
        {
            _items = items;
            _createViewHolder = createViewHolder;
        }

        /// <summary>
        /// Count() and ElementAt walk a plain IEnumerable from its start on each call.
        /// </summary>
        public override int ItemCount => _items.Count();

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // viewType is ignored, so every holder is built the same way on a new LinearLayout.
            var holder = _createViewHolder(new LinearLayout(parent.Context));
            // AdapterPosition is read when the tap happens, so it reflects moves since binding; it
            // can be -1 while the item is being removed.
            holder.ItemView.Click += (sender, e) => ItemClick?.Invoke(this, holder.AdapterPosition);
            return holder;
        }

        /// <summary>
        /// -1 is passed as selected, so no item is marked selected.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            ((TViewHolder)holder).ConfigureItem(_items.ElementAt(position), position, ItemCount, -1, holder.ItemView.Context, this);
        }
    }
}
