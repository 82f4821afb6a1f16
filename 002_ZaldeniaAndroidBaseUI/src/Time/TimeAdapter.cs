/*
 * Supplies RecyclerView rows for one scrolling column of numbers. Each row is a vertical
 * LinearLayout holding a hidden 50dp spacer, a 50dp centred label and another hidden spacer.
 * Binding zero-pads the value, shows the top spacer only on the first row and the bottom spacer
 * only on the last, and enlarges the row whose value equals SelectedTime. A tap travels from
 * TimeViewHolder's click handler through OnClick to ItemClick with the row's adapter position.
 * SelectTime stores a value and can raise OnTimeSelected, but it does not redraw rows.
 */
using System;
using System.Collections.Generic;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Zaldenia.Android.Base.UI.Time.Theme;

namespace Zaldenia.Android.Base.UI.Time
{
    public class TimeAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Read on every bind, so replacing it or changing its colours shows only after the rows
        /// are rebound.
        /// </summary>
        public TimeTheme Theme;
        public Align Alignment = Align.Left;
        public event EventHandler<int> ItemClick;
        /// <summary>
        /// Starts with an empty handler so the Invoke in SelectTime never meets a null delegate;
        /// the sender passed is null.
        /// </summary>
        public event EventHandler<OnTimeSelectedArgs> OnTimeSelected = delegate { };

        /// <summary>
        /// Position i shows timeList[i]; the constructor keeps the caller's list object, so later
        /// changes to that list appear here after a notify call.
        /// </summary>
        private List<int> timeList = new List<int>();
        private DateTime? _max = null;
        private int _selected;

        public class OnTimeSelectedArgs : EventArgs
        {
            public int Time { get; set; }
        }

        public TimeAdapter(List<int> timeList,  TimeTheme theme, Align align = Align.Left)
        {
            Theme = theme;
            Alignment = align;
            this.timeList = timeList;
        }

        /// <summary>
        /// Setting the value does not redraw any row; the caller must notify the adapter. With
        /// fireEvent the event carries the value just stored.
        /// </summary>
        public void SelectTime(int selected, bool fireEvent = true)
        {
            SelectedTime = selected;
            if (fireEvent)
            {
                OnTimeSelectedArgs args = new OnTimeSelectedArgs { Time = _selected };
                OnTimeSelected.Invoke(null, args);
            }
        }
        public int SelectedTime
        {
            get { return _selected; }
            set { _selected = value; }
        }

        /// <summary>
        /// Child order matters: TimeViewHolder reads index 0 as the top spacer, 1 as the label and
        /// 2 as the bottom spacer, so reordering these AddView calls breaks it.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            LinearLayout viewItem = new LinearLayout(parent.Context)
            {
                LayoutParameters = new RecyclerView.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent),
                Orientation = Orientation.Vertical
            };

            // Any alignment other than Left, which here means Right, pushes the label to the right
            // edge.
            if (Alignment == Align.Left)
            {
                viewItem.SetGravity(GravityFlags.Left | GravityFlags.CenterVertical);
            } else
            {
                viewItem.SetGravity(GravityFlags.Right | GravityFlags.CenterVertical);
            }

            LinearLayout topView = new LinearLayout(parent.Context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(DpToPx(50), DpToPx(50)),
                Visibility = ViewStates.Gone
            };

            viewItem.AddView(topView);

            TextView title = new TextView(parent.Context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(DpToPx(50), DpToPx(50)),
                Gravity = GravityFlags.Center,
            };
            // Colour and size set here are only first values; OnBindViewHolder sets them again on
            // every bind.
            title.SetTextColor(global::Android.Graphics.Color.Black);
            title.SetTextSize(global::Android.Util.ComplexUnitType.Sp, 16);

            viewItem.AddView(title);

            LinearLayout bottomView = new LinearLayout(parent.Context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(DpToPx(50), DpToPx(50)),
                Visibility = ViewStates.Gone
            };
            viewItem.AddView(bottomView);

            var viewHolder = new TimeViewHolder(viewItem);
            // The holder reports its adapter position at click time, which OnClick passes on
            // unchanged.
            viewHolder.SetClickListener((clickPosition) =>
            {
                this.OnClick(clickPosition);
            });
          
            return viewHolder;
        }

        /// <summary>
        /// Truncates toward zero: 50dp at density 2.75 gives 137.5, returned as 137.
        /// </summary>
        public static int DpToPx(int dp)
        {
            return (int)(dp * global::Android.App.Application.Context.Resources.DisplayMetrics.Density);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder viewHolder, int position)
        {

            int time = timeList[position];

            TimeViewHolder holder = viewHolder as TimeViewHolder;
            // Holders are recycled, so both spacers are hidden first; without this a row reused
            // from the list's end would keep its spacer.
            holder.Top.Visibility = ViewStates.Gone;
            holder.Bottom.Visibility = ViewStates.Gone;

            // With a single item, position 0 is also the last position, and only the top spacer
            // shows.
            if (position == 0)
            {
                holder.Top.Visibility = ViewStates.Visible;
            } else if (position == (timeList.Count - 1))
            {
                holder.Bottom.Visibility = ViewStates.Visible;
            }

            string text = "";
            // Values below 10 get a leading zero: 5 becomes "05", 12 stays "12".
            if (time < 10)
            {
                text = "0";
            }
            holder.Title.Text = text + time.ToString();

            // Both branches use the theme's SelectedColor; the selected row differs only by 30sp
            // size and full opacity, the others get 16sp and 0.5 alpha.
            if (time == SelectedTime)
            {
                holder.Title.SetTextColor(Theme.SelectedColor);
                holder.Title.SetTextSize(global::Android.Util.ComplexUnitType.Sp, 30);
                holder.Title.Alpha = 1;

            } else
            {
                holder.Title.SetTextColor(Theme.SelectedColor);
                holder.Title.SetTextSize(global::Android.Util.ComplexUnitType.Sp, 16);
                holder.Title.Alpha = 0.5f;
            }


        }

        /// <summary>
        /// ItemClick has no default handler, so it is checked for null; the sender is this adapter
        /// and the payload is the tapped position.
        /// </summary>
        void OnClick(int position)
        {
            if (ItemClick != null)
                ItemClick(this, position);
        }

     
        
        /// <summary>
        /// One row per value in timeList.
        /// </summary>
        public override int ItemCount
        {
            get
            {
                return timeList.Count;
            }
        }

        public enum Align
        {
            Left, Right
        }
    }
}
