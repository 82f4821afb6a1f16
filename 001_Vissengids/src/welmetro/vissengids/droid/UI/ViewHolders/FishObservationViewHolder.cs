/*
 * Builds one reusable row for a list of fish observations and fills it from a FishObservation each
 * time the row is bound. The constructor lays out the views once. They are a white 80 dp strip
 * holding an image, a title and subtitle column, and a small right-hand column with a coloured
 * score badge above an arrow, followed by a divider. ConfigureItem only changes the content of the
 * fields kept from that layout, so a recycled row shows the new item without rebuilding anything.
 * The nested PercentageView is the badge, and its background colour follows the score type set on
 * it.
 */
using Android.Widget;
using Zaldenia.Android.Lists.ViewHolders;
using Zaldenia.Android.UI;
using Zaldenia.Android.Utils;
using Android.Views;
using Android.Util;
using Vissengids.Core.BL.Helpers;

namespace welmetro.vissengids.droid.UI.ViewHolders
{
    public class FishObservationViewHolder : GenericRecyclerViewHolder<FishObservation>
    {
        private LinearLayout _view;
        private Android.Content.Context _context;
        private ImageView _image;
        private TextView _title, _subtitle;
        private PercentageView _percentage;

        public FishObservationViewHolder(View itemView) : base(itemView)
        {
            // The item view must be a LinearLayout, because any other view makes _view null and
            // the next line then throws.
            _view = itemView as LinearLayout;
            _context = _view.Context;

            _view.LayoutParameters = new LinearLayout.LayoutParams(ViewBuilder.Match, ViewBuilder.Wrap);
            _view.Orientation = Orientation.Vertical;

            var container = ViewBuilder.CreateView<LinearLayout>(_context, ViewBuilder.Match, ViewExtensions.DpToPx(80));
            container.Orientation = Orientation.Horizontal;
            container.SetBackgroundColor(Android.Graphics.Color.White);
            container.SetPadding(ViewExtensions.DpToPx(8), 0);
            container.SetGravity(GravityFlags.CenterVertical);

            _image = ViewBuilder.CreateView<ImageView>(_context, ViewExtensions.DpToPx(125), ViewBuilder.Match);
            (_image.LayoutParameters as LinearLayout.LayoutParams)?.SetMargins(0, 0, ViewExtensions.DpToPx(8), 0);

            // Zero width together with the weight of 1 set further down lets this column take all
            // the width left after the image (125 dp plus its 8 dp margin) and the right column
            // (40 dp plus its 8 dp margin).
            var textHolder = ViewBuilder.CreateView<LinearLayout>(_context, 0, ViewBuilder.Wrap);
            textHolder.Orientation = Orientation.Vertical;

            _title = ViewBuilder.CreateView<TextView>(_context, ViewBuilder.Match, ViewBuilder.Wrap);
            _title.SetSize(16f);
            _title.SetTextColor(Colors.Blue);
            _title.SetFont(Fonts.Bold);

            _subtitle = ViewBuilder.CreateView<TextView>(_context, ViewBuilder.Match, ViewBuilder.Wrap);
            _subtitle.SetSize(14f);
            _subtitle.SetTextColor(Colors.Grey);
            _subtitle.SetFont(Fonts.Regular);

            textHolder.AddView(_title);
            textHolder.AddView(_subtitle);

            // The 48 dp tall column puts the 24 dp badge at its top and the 16 dp arrow at its
            // bottom, which leaves 8 dp between them.
            var right = ViewBuilder.CreateView<RelativeLayout>(_context, ViewExtensions.DpToPx(40), ViewExtensions.DpToPx(48));
            right.SetMarginRight(ViewExtensions.DpToPx(8));

            _percentage = ViewBuilder.CreateView<PercentageView>(_context, ViewExtensions.DpToPx(40), ViewExtensions.DpToPx(24));

            var arrow = ViewBuilder.CreateView<ImageView>(_context, ViewExtensions.DpToPx(16), ViewExtensions.DpToPx(16));
            arrow.SetImageDrawable(Drawables.ArrowRight);
            arrow.SetColorFilter(Colors.Blue);

            right.AddView(_percentage);
            _percentage.AlignToParent(ViewProperties.XAlign.Right, ViewProperties.YAlign.Top);
            right.AddView(arrow);
            arrow.AlignToParent(ViewProperties.XAlign.Center, ViewProperties.YAlign.Bottom);

            container.AddView(_image);
            container.AddView(textHolder);
            textHolder.SetWeight(1);
            container.AddView(right);
            _view.AddView(container);

            _view.AddView(new welmetro.vissengids.droid.UI.Elements.AppDivider(_context, Colors.BlueLight, 1));
        }

        public override void ConfigureItem(FishObservation data, int position, int count, int selected, Android.Content.Context context, Android.Support.V7.Widget.RecyclerView.Adapter adapter)
        {
            // Every displayed field is overwritten here, so nothing from the item a recycled row
            // showed before stays visible.
            Drawables.FromImageService(_image, data.DisplayImage);
            _title.Text = data.ListDisplayTitle;
            _subtitle.Text = data.DisplaySubTitle;
            _percentage.Text = data.DisplayScore;
            _percentage.Type = data.ScoreType;
        }

        public class PercentageView : TextView
        {
            public PercentageView(Android.Content.Context context) : base(context)
            {
                Init(context);
            }

            private void Init(Android.Content.Context context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(ViewBuilder.Match, ViewBuilder.Match);
                this.SetFont(Fonts.SemiBold);
                this.SetSize(11f);
                SetTextColor(Android.Graphics.Color.White);
                Gravity = GravityFlags.Center;
            }

            /// <summary>
            /// The property can only be set, and the badge keeps only the colour of the last value
            /// set. For example, Neutral gives yellow, and any value outside the three cases leaves
            /// the light grey default.
            /// </summary>
            public Vissengids.Core.ScoreType Type
            {
                set
                {
                    var col = Colors.GreyLight;
                    switch (value)
                    {
                        case Vissengids.Core.ScoreType.Positive:
                            col = Colors.Green;
                            break;
                        case Vissengids.Core.ScoreType.Neutral:
                            col = Colors.Yellow;
                            break;
                        case Vissengids.Core.ScoreType.Negative:
                            col = Colors.Red;
                            break;
                        default:
                            break;
                    }
                    SetBackgroundColor(col);
                }
            }
        }
    }
}
