/*
 * Builds an hour:minute picker from two vertical RecyclerViews listing 0–23 and 0–59, side by side
 * around a ':' label, inside a 150dp-high holder that shows three 50dp rows. Snap helpers settle
 * each list on a row; when a list's scroll state changes, its TimeScrollListener raises OnChanged
 * and DoOnChanged, on the idle state, finds the middle row, pulls it back within MinTime or
 * MaxTime when those fall on or around Date's day, and calls OnHourSelected or OnMinutesSelected.
 * Those move the adapter highlight, store the hour or minute, rebuild SelectedTime and raise
 * OnTimeSelected. Row taps and SelectTime only scroll and highlight. Every constructor runs Init,
 * which creates the lists and adapters the other methods use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using Zaldenia.Android.Base.UI.Time.Theme;
using Orientation = Android.Widget.Orientation;

namespace Zaldenia.Android.Base.UI.Time
{
    public class TimeView : LinearLayout
    {
        /// <summary>
        /// Starts with an empty handler so Invoke never meets a null delegate; the sender passed is
        /// null.
        /// </summary>
        public event EventHandler<DateTime> OnTimeSelected = delegate { };

        public bool Resize = false;

        /// <summary>
        /// Supplies year, month and day for SelectedTime and the day compared with MinTime and
        /// MaxTime. Until SelectTime is called it is DateTime.MinValue, so any MinTime's date
        /// counts as on or after it.
        /// </summary>
        private DateTime Date;
        private TimeTheme Theme = new TimeTheme();

        /// <summary>
        /// Written only by OnHourSelected and OnMinutesSelected, always with zero seconds.
        /// </summary>
        public DateTime SelectedTime;

        #region MinMaxTime
        /// <summary>
        /// Read only inside DoOnChanged, so setting them does not move the current selection until
        /// a list next comes to rest.
        /// </summary>
        public DateTime? MinTime = null;
        public DateTime? MaxTime = null;

        LinearLayoutManager hoursLayoutManager;
        LinearLayoutManager minutesLayoutManager;
        #endregion

        List<int> minutes = new List<int>();
        List<int> hours = new List<int>();

        TimeAdapter hoursAdapter;
        TimeAdapter minutesAdapter;

        RecyclerView HoursRecyclerView;
        RecyclerView MinutesRecyclerView;

        LinearLayout TimeHolder;


        /// <summary>
        /// Kept so a new hour can be combined with the current minute and the reverse; the tap
        /// handlers also compare the tapped row with them to pick a scroll direction.
        /// </summary>
        private int SelectedHours = 0;
        private int SelectedMinutes = 0;

        /// <summary>
        /// The theme object is passed to both adapters in Init, so later changes to its colours
        /// reach them through that shared reference.
        /// </summary>
        public TimeView(Context context, global::Android.Graphics.Color selectedColor) : base(context)
        {
            this.Theme.SelectedColor = selectedColor;
            Init(context);
        }


        public TimeView(Context context) : base(context)
        {
            this.Theme.SelectedColor = global::Android.Graphics.Color.Black;
            Init(context);
            
        }

        public TimeView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            this.Theme.SelectedColor = global::Android.Graphics.Color.Black;
            Init(context);
        }

        public TimeView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            this.Theme.SelectedColor = global::Android.Graphics.Color.Black;
            Init(context);
        }

        /// <summary>
        /// Both adapters hold their own reference, so each is repointed to the new object before
        /// the refresh. The ':' label keeps the colour it received in Init.
        /// </summary>
        public void SetTheme(TimeTheme theme)
        {
            this.Theme = theme;

            this.SetBackgroundColor(this.Theme.BackgroundColor);
            hoursAdapter.Theme = this.Theme;
            minutesAdapter.Theme = this.Theme;
            hoursAdapter.NotifyDataSetChanged();
            minutesAdapter.NotifyDataSetChanged();
        }

        /// <summary>
        /// Changes the theme object the adapters already share, so a refresh is enough.
        /// </summary>
        public void SetSelectedColor(global::Android.Graphics.Color color)
        {
            this.Theme.SelectedColor = color;
            hoursAdapter.NotifyDataSetChanged();
            minutesAdapter.NotifyDataSetChanged();
        }

        /// <summary>
        /// No check against MaxTime or the current selection is made here.
        /// </summary>
        public void SetMinTime(DateTime time)
        {
            MinTime = time;
        }


        public void SetMaxTime(DateTime time)
        {
            MaxTime = time;
        }

        /// <summary>
        /// Stores the date for SelectedTime and the limit checks, highlights the hour and minute,
        /// then scrolls both lists to them.
        /// </summary>
        public void SelectTime(DateTime date)
        {
            Date = date;
            SelectedHours = date.Hour;
            SelectedMinutes = date.Minute;

            // Values above the list ranges are capped at the last row; values below zero pass
            // through unchanged.
            if (SelectedHours > 23) SelectedHours = 23;
            if (SelectedMinutes > 59) SelectedMinutes = 59;
            // Seeds the hour trackers so that a minute list coming to rest before any hour scroll
            // compares against this hour in the limit checks.
            _selectedHourMin = _selectedHourMax = SelectedHours;

            hoursAdapter.SelectedTime = SelectedHours;
            minutesAdapter.SelectedTime = SelectedMinutes;

            ScrollToHours(SelectedHours);
            ScrollToMinutes(SelectedMinutes);
           
            hoursAdapter.NotifyDataSetChanged();
            minutesAdapter.NotifyDataSetChanged();
        }

        /// <summary>
        /// Same steps as the DateTime overload, using today's date. A negative hour or minute
        /// matches no branch in the scroll helpers, so that list does not move, and no row is
        /// highlighted.
        /// </summary>
        public void SelectTime(int hours, int minutes)
        {
            Date = DateTime.Now;
            SelectedHours = hours;
            SelectedMinutes = minutes;

            if (SelectedHours > 23) SelectedHours = 23;
            if (SelectedMinutes > 59) SelectedMinutes = 59;
            _selectedHourMin = _selectedHourMax = SelectedHours;

            hoursAdapter.SelectedTime = SelectedHours;
            minutesAdapter.SelectedTime = SelectedMinutes;

            ScrollToHours(SelectedHours);
            ScrollToMinutes(SelectedMinutes);

            hoursAdapter.NotifyDataSetChanged();
            minutesAdapter.NotifyDataSetChanged();
        }

        /// <summary>
        /// For middle hours the target is the row below the wanted one: a downward smooth scroll
        /// stops once the target shows in the bottom slot, leaving the wanted hour in the middle.
        /// Hour 0 and hours from 23 up jump to the ends, where the spacers let the end rows sit in
        /// the middle slot.
        /// </summary>
        void ScrollToHours(int hours)
        {
            if (hours == 0)
            {
                HoursRecyclerView.ScrollToPosition(hours);
            } else
            if (hours > 0 && hours < 23)
            {
                HoursRecyclerView.SmoothScrollToPosition(hours + 1);
            } else if (hours >= 23)
            {
                HoursRecyclerView.ScrollToPosition(23);
            }
        }

        /// <summary>
        /// Same scheme as ScrollToHours with 59 as the last row: minute 20 targets position 21.
        /// </summary>
        void ScrollToMinutes(int minutes)
        {
            if (minutes == 0)
            {
                MinutesRecyclerView.ScrollToPosition(minutes);
            }
            else
            if (minutes > 0 && minutes < 59)
            {
                MinutesRecyclerView.SmoothScrollToPosition(minutes + 1);
            }
            else if (minutes >= 59)
            {
                MinutesRecyclerView.ScrollToPosition(59);
            }
        }

        void Init(Context context)
        {
            int paddingTB = DpToPx(20);

            RelativeLayout.LayoutParams param = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            param.AddRule(global::Android.Widget.LayoutRules.CenterInParent);
            Orientation = Orientation.Vertical;
            LayoutParameters = param;
            SetBackgroundColor(Theme.BackgroundColor);

            // Lists start at 0, so a row's position equals its value, which the scroll, tap and
            // selection code all rely on.
            hours = TimeView.GetTimeBetween(0, 24);
            minutes = TimeView.GetTimeBetween(0, 60);

            #region main view
            TimeHolder = new LinearLayout(context)                           
            {
                LayoutParameters = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent),
                Orientation = Orientation.Horizontal,
            };

            this.AddView(TimeHolder);
            

            // Zero width with weight 50 makes the two lists split the width left after the
            // separator equally; both lists share this one params object.
            LinearLayout.LayoutParams itemParam = new LinearLayout.LayoutParams(0, DpToPx(150), 50)
            {
                
            };

            #region hours view

            HoursRecyclerView = new RecyclerView(context)
            {
                HorizontalFadingEdgeEnabled = false
            };
            HoursRecyclerView.SetFadingEdgeLength(0);

            HoursRecyclerView.LayoutParameters = itemParam;
            HoursRecyclerView.HasFixedSize = true;
            HoursRecyclerView.OverScrollMode = OverScrollMode.Never;

            hoursLayoutManager = new LinearLayoutManager(context, LinearLayoutManager.Vertical, false);
            HoursRecyclerView.SetLayoutManager(hoursLayoutManager);

            // Hours align right and minutes left, so the digits sit next to the colon between
            // them.
            hoursAdapter = new TimeAdapter(hours, Theme, TimeAdapter.Align.Right);
            HoursRecyclerView.SetAdapter(hoursAdapter);

            #endregion

            #region minutes view
            MinutesRecyclerView = new RecyclerView(context)
            {
                HorizontalFadingEdgeEnabled = false
            };
            MinutesRecyclerView.SetFadingEdgeLength(0);
            MinutesRecyclerView.LayoutParameters = itemParam;
            MinutesRecyclerView.HasFixedSize = true;
            MinutesRecyclerView.OverScrollMode = OverScrollMode.Never;

            minutesLayoutManager = new LinearLayoutManager(context, LinearLayoutManager.Vertical, false);
            MinutesRecyclerView.SetLayoutManager(minutesLayoutManager);

            minutesAdapter = new TimeAdapter(minutes, Theme, TimeAdapter.Align.Left);
            MinutesRecyclerView.SetAdapter(minutesAdapter);
            #endregion

            #region seperator
            // Colour is taken once from the theme here and is not refreshed by SetTheme or
            // SetSelectedColor.
            TextView sep = new TextView(context);
            sep.SetTextColor(Theme.SelectedColor);
            sep.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.MatchParent);
            sep.Gravity = GravityFlags.Center;
            sep.SetTextSize(global::Android.Util.ComplexUnitType.Sp, 30);
            sep.Text = ":";
            #endregion

            TimeHolder.AddView(HoursRecyclerView);
            TimeHolder.AddView(sep);
            TimeHolder.AddView(MinutesRecyclerView);
            #endregion

            #region Scroll Helpers
            // Snapping lets a scroll end with rows in whole slots, so the first and last visible
            // positions read in DoOnChanged match the three slots.
            LinearSnapHelper hourSnapHelper = new LinearSnapHelper();
            hourSnapHelper.AttachToRecyclerView(HoursRecyclerView);
            LinearSnapHelper minuteSnapHelper = new LinearSnapHelper();
            minuteSnapHelper.AttachToRecyclerView(MinutesRecyclerView);
            #endregion

            #region Scroll listeners
            // Each listener carries its list's selection callback and hands it on in its event
            // args; DoOnChanged calls it once the position is settled.
            TimeScrollListener hourListener = new TimeScrollListener(OnHourSelected);
            TimeScrollListener minuteListener = new TimeScrollListener(OnMinutesSelected);

            HoursRecyclerView.AddOnScrollListener(hourListener);
            MinutesRecyclerView.AddOnScrollListener(minuteListener);
            #endregion

            hourListener.OnChanged += HourListener_OnChanged;
            minuteListener.OnChanged += MinuteListener_OnChanged;

            hoursAdapter.ItemClick += HoursAdapter_ItemClick;
            minutesAdapter.ItemClick += MinutesAdapter_ItemClick;
            
        }

        /// <summary>
        /// Only scrolls; the selection is taken when the scroll stops. Tapping a larger minute
        /// targets the row after it, and a smaller one the row before it, so the tapped row ends up
        /// in the middle. Example: with 10 selected, tapping 11 scrolls to 12.
        /// </summary>
        private void MinutesAdapter_ItemClick(object sender, int e)
        {
            int dir = 0; // 0 = nothing, -1 = up, 1 = down

            if (e > SelectedMinutes)
            {
                dir = -1;
            }
            else
            if (e < SelectedMinutes)
            {
                dir = 1;
            }

            int pos = e;

            // Position 0 and positions from 59 up are used as they are or capped, since no row
            // lies beyond them.
            if (e == 0)
            {
                pos = e;
            }
            else 
            if (e > 0 && e < 59)
            {
                if (dir == 1)
                {
                    pos = e - 1;
                } else if (dir == -1)
                {
                    pos = e + 1;
                }
            } else if (e >= 59)
            {
                pos = 59;
            }
        
            MinutesRecyclerView.SmoothScrollToPosition(pos);
        }

        /// <summary>
        /// Same scheme as the minute handler with 23 as the last row: with hour 5 selected, tapping
        /// 3 scrolls to 2.
        /// </summary>
        private void HoursAdapter_ItemClick(object sender, int e)
        {
            int dir = 0; // 0 = nothing, -1 = up, 1 = down

            if (e > SelectedHours)
            {
                dir = -1;
            } else
            if (e < SelectedHours)
            {
                dir = 1;
            }

            int pos = e;

            if (e == 0)
            {
                pos = e;
            }
            else
            if (e > 0 && e < 23)
            {
                if (dir == 1)
                {
                    pos = e - 1;
                }
                else if (dir == -1)
                {
                    pos = e + 1;
                }
            }
            else if (e >= 23)
            {
                pos = 23;
            }
            
            HoursRecyclerView.SmoothScrollToPosition(pos);
        }

        /// <summary>
        /// Rebinds only the old visible window and the new row instead of the whole list; a
        /// highlighted row that is off screen gets redrawn when it scrolls back in.
        /// </summary>
        void OnHourSelected(int selected, int first, int last)
        {

            hoursAdapter.SelectedTime = selected;

            hoursAdapter.NotifyItemChanged(first);
            hoursAdapter.NotifyItemChanged(selected);
            hoursAdapter.NotifyItemChanged(last);

            SelectedHours = selected;
            // The minute is taken from the stored value, so an hour change keeps the current
            // minute; seconds are always 0.
            SelectedTime = new DateTime(Date.Year, Date.Month, Date.Day, SelectedHours, SelectedMinutes, 0);
            OnTimeSelected.Invoke(null, SelectedTime);
        }

        void OnMinutesSelected(int selected, int first, int last)
        {
            minutesAdapter.SelectedTime = selected;

            minutesAdapter.NotifyItemChanged(first);
            minutesAdapter.NotifyItemChanged(selected);            
            minutesAdapter.NotifyItemChanged(last);
            
            SelectedMinutes = selected;            
            SelectedTime = new DateTime(Date.Year, Date.Month, Date.Day, SelectedHours, SelectedMinutes, 0);
            OnTimeSelected.Invoke(null, SelectedTime);
        }

        private void HourListener_OnChanged(object sender, TimeScrollListener.OnScrollChangedEventArgs e)
        {
            DoOnChanged(e, true);
        }
        private void MinuteListener_OnChanged(object sender, TimeScrollListener.OnScrollChangedEventArgs e)
        {
            DoOnChanged(e, false);
        }

        /// <summary>
        /// Last hour and minute accepted by the limit checks in DoOnChanged. The hour trackers are
        /// seeded by SelectTime; the minute trackers start at 0.
        /// </summary>
        int _selectedHourMin;
        int _selectedMinuteMin;
        int _selectedHourMax;
        int _selectedMinuteMax;

        /// <summary>
        /// Shared by both lists; the flag picks the layout manager and RecyclerView to read and to
        /// scroll back when a limit is passed.
        /// </summary>
        void DoOnChanged(TimeScrollListener.OnScrollChangedEventArgs e, bool hour)
        {
            #region MinMaxTime
            DateTime? min = MinTime;
            DateTime? max = MaxTime;
            #endregion

            LinearLayoutManager manager;
            RecyclerView rv;

            if (hour)
            {
                manager = hoursLayoutManager;
                rv = HoursRecyclerView;
            } else
            {
                manager = minutesLayoutManager;
                rv = MinutesRecyclerView;
            }

            // Only the idle state is handled; dragging and settling states fall through and do
            // nothing.
            switch (e.State)
            {
                case RecyclerView.ScrollStateIdle:
                    {
                        int first = manager.FindFirstVisibleItemPosition();
                        int next = first + 1;
                        int last = manager.FindLastVisibleItemPosition();

                        // -1 means no row is visible, such as an empty or not yet laid out list,
                        // and nothing is selected.
                        if (first != -1 && last != -1)
                        {
                            int selected = 0;

                            // The middle row is normally first + 1. At the top, row 0 is 100dp
                            // tall with its spacer, so only rows 0 and 1 show: first 0, last 1,
                            // and row 0 is chosen. At the bottom, rows 22 and 23 show and next is
                            // 23, whose label sits in the middle slot.
                            if (first == 0 && next == last)
                            {
                                selected = first;
                            } else
                            {
                                selected = next;
                            }

                            #region min date
                            // Applies when MinTime falls on Date's day or later. Example: MinTime
                            // 14:30 on that day; an hour stop at 12 becomes 14 and scrolls to
                            // position 15; a minute stop at 10 while the hour tracker is 14
                            // becomes 30 and scrolls to 31.
                            if (min.HasValue)
                            {
                                if (min.Value.Date >= Date.Date)
                                {
                                    if ((hour && selected <= min.Value.Hour) || (!hour && selected < min.Value.Minute && this._selectedHourMin <= min.Value.Hour))
                                    {
                                        selected = hour ? min.Value.Hour : min.Value.Minute;
                                        manager.SmoothScrollToPosition(rv, null, selected + 1);
                                    } else if (hour)
                                    {
                                        // An hour stop above the minimum hour pushes the minute
                                        // list up to MinTime's minute when the minute tracker is
                                        // below it; the target is capped at 59, which has no row
                                        // after it.
                                        if (this._selectedMinuteMin < min.Value.Minute)
                                        {
                                            _selectedMinuteMin = min.Value.Minute;
                                            minutesLayoutManager.SmoothScrollToPosition(MinutesRecyclerView, null, this._selectedMinuteMin == 59 ? this._selectedMinuteMin : this._selectedMinuteMin + 1);
                                        }
                                    }

                                    // Trackers keep the possibly corrected value, which later
                                    // stops of the other list compare against.
                                    if (hour)
                                    {
                                        this._selectedHourMin = selected;
                                    }
                                    else
                                    {
                                        this._selectedMinuteMin = selected;
                                    }
                                }                               
                            }
                            #endregion

                            #region  Max date        
                            // Mirror of the minimum check when MaxTime falls on Date's day or
                            // earlier. The scroll target is the row above the wanted one, because
                            // an upward scroll stops once the target shows in the top slot; 0 has
                            // no row above and is used as is.
                            if (max.HasValue)
                            {
                                if (max.Value.Date <= Date.Date)
                                {
                                    if ((hour && selected > max.Value.Hour) || (!hour && selected > max.Value.Minute && this._selectedHourMax >= max.Value.Hour))
                                    {
                                        selected = hour ? max.Value.Hour : max.Value.Minute;
                                        manager.SmoothScrollToPosition(rv, null, selected == 0 ? selected : selected - 1);
                                    }
                                    else if (hour)
                                    {
                                        if (this._selectedMinuteMax > max.Value.Minute)
                                        {
                                            _selectedMinuteMax = max.Value.Minute;
                                            minutesLayoutManager.SmoothScrollToPosition(MinutesRecyclerView, null, this._selectedMinuteMax == 0 ? this._selectedMinuteMax : this._selectedMinuteMax - 1);
                                        }
                                    }

                                    if (hour)
                                    {
                                        this._selectedHourMax = selected;
                                    }
                                    else
                                    {
                                        this._selectedMinuteMax = selected;
                                    }
                                }
                            }
                            #endregion

                            // Receives the corrected value while first and last still describe the
                            // window before any correction, so the selection callback rebinds both
                            // the old window and the newly chosen row.
                            e.Selected?.Invoke(selected, first, last);

                        }
                        break;
                    }
            }


        }

        /// <summary>
        /// LinearSmoothScroller whose speed can be set and whose vertical stopping edge comes from
        /// the Snap value.
        /// </summary>
        class SmoothScroller : LinearSmoothScroller
        {
            public Snap SnapTo;
            public float Speed = 50.0f;

            public enum Snap
            {
                /// <summary>
                /// Values equal LinearSmoothScroller's snap constants, start -1, end 1 and any 0,
                /// so the cast below passes them through directly.
                /// </summary>
                Any = 0, Start = -1, End = 1
            }

            public SmoothScroller(Context context, Snap snap = Snap.Start) : base(context)
            {
                SnapTo = snap;
            }

            /// <summary>
            /// Milliseconds per pixel: at 320 dpi a Speed of 50 gives about 0.156, so a larger
            /// Speed scrolls more slowly.
            /// </summary>
            protected override float CalculateSpeedPerPixel(DisplayMetrics displayMetrics)
            {
                return Speed / (int)displayMetrics.DensityDpi;
            }

            /// <summary>
            /// Snap Target Selection;
            /// </summary>
            protected override int VerticalSnapPreference
            {
                get
                {
                    return (int)SnapTo;
                }
            }
        }

        /// <summary>
        /// Half-open range: (0, 24) yields 0 to 23. When from equals to, or from is larger, the
        /// list is empty.
        /// </summary>
        public static List<int> GetTimeBetween(int from, int to)
        {
            int fromTime = from;
            int toTime = to;

            List<int> list = new List<int>();

            if (fromTime <= toTime)
            {
                for (int i = fromTime; i < toTime; i++)
                {
                    list.Add(i);
                }
            }

            return list;
        }

        /// <summary>
        /// Same conversion as TimeAdapter.DpToPx, truncating toward zero.
        /// </summary>
        static int DpToPx(int dp)
        {
            return (int)(dp * Application.Context.Resources.DisplayMetrics.Density);
        }

        /// <summary>
        /// Lollipop and later use the overload with a theme argument, passed as null; older
        /// versions use the one-argument form.
        /// </summary>
        static Drawable GetDrawable(int Id)
        {
            if (global::Android.OS.Build.VERSION.SdkInt >= global::Android.OS.BuildVersionCodes.Lollipop)
            {
                return Application.Context.Resources.GetDrawable(Id, null);
            }
            else
            {
                return Application.Context.Resources.GetDrawable(Id);
            }
        }

        /// <summary>
        /// Takes the sizes in the specs as they are, runs the normal LinearLayout measure, then
        /// gives the holder full width and 150dp, room for three 50dp rows, which the middle-row
        /// logic in DoOnChanged depends on.
        /// </summary>
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            var width = global::Android.Views.View.MeasureSpec.GetSize(widthMeasureSpec);
            var height = global::Android.Views.View.MeasureSpec.GetSize(heightMeasureSpec);

            this.SetMeasuredDimension(width, height);
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);

            var pad = DpToPx(150);

            TimeHolder.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, pad);
        }


        /// <summary>
        /// Wraps each scroll state change together with the list's selection callback, so the
        /// single DoOnChanged method can serve both lists.
        /// </summary>
        private class TimeScrollListener : RecyclerView.OnScrollListener
        {

            public class OnScrollChangedEventArgs : EventArgs
            {
                public int State { get; set; }
                public Action<int, int, int> Selected { get; set; }
                public RecyclerView RecyclerView { get; set; }
            }

            public event EventHandler<OnScrollChangedEventArgs> OnChanged = delegate { };
            private Action<int, int, int> Selected;

            public TimeScrollListener(Action<int, int, int> action)
            {
                this.Selected = action;
            }

            /// <summary>
            /// Raised for every state change, not only idle; the args carry the new state and this
            /// listener's callback.
            /// </summary>
            public override void OnScrollStateChanged(RecyclerView recyclerView, int newState)
            {
                OnScrollChangedEventArgs args = new OnScrollChangedEventArgs { RecyclerView = recyclerView, State = newState, Selected = Selected };
                OnChanged.Invoke(null, args);
                base.OnScrollStateChanged(recyclerView, newState);
            }
        }
    }
}
