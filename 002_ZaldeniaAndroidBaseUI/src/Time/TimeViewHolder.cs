/*
 * Wraps a row built by TimeAdapter, caching its container, spacers and label, and turns item
 * clicks into a callback that receives the row's current adapter position. Dispose unhooks the
 * click handler and drops the callback before the base disposal.
 */
using System;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;

namespace Zaldenia.Android.Base.UI.Time
{
    class TimeViewHolder : RecyclerView.ViewHolder
    {
        private Action<int> _listener;
        public LinearLayout Top;
        public LinearLayout Bottom;
        public TextView Title;
        public LinearLayout View;
        

        public void SetClickListener(Action<int> listener)
        {
            this._listener = listener;
            // Each call subscribes HandleClick once more; TimeAdapter calls it once per new
            // holder.
            this.ItemView.Click += this.HandleClick;
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // Release events from the view.  Otherwise we end up leaking the Adapter & ViewHolder.
                if (this.ItemView != null)
                {
                    this.ItemView.Click -= this.HandleClick;
                }

                // Release the callback
                this._listener = null;
            } catch(Exception)
            {
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// AdapterPosition is read at click time, so a recycled holder reports the row it shows
        /// now.
        /// </summary>
        private void HandleClick(object sender, EventArgs e)
        {
            // Delegate the click to the callback
            this._listener?.Invoke(this.AdapterPosition);
        }

        /// <summary>
        /// Relies on the child order set in TimeAdapter.OnCreateViewHolder. If itemView is not a
        /// LinearLayout, View is null and the first GetChildAt call throws.
        /// </summary>
        public TimeViewHolder(View itemView) : base(itemView)
        {
            View = itemView as LinearLayout;
            Top = View.GetChildAt(0) as LinearLayout;
            Title = View.GetChildAt(1) as TextView;
            Bottom = View.GetChildAt(2) as LinearLayout;
        }
    }
}
