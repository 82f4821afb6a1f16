/*
 * Draws a circular arc that either loops through a multi-step spinning animation while progress is
 * unknown, or fills clockwise from the top to show a fraction of a maximum. Public setters store
 * state and call Invalidate. OnDraw paints one arc from that state, using a single shared Paint
 * and a RectF rebuilt when the size changes. Value animators update the drawn values through small
 * listener wrappers and then redraw. Animation starts on attach to a window when auto-start is on,
 * and stops on detach.
 */
using System;
using Android.Animation;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Zaldenia.Android.Base.Common;
using Java.Lang;
using TypedValue = Android.Util.TypedValue;

namespace Zaldenia.Android.Base.UI.Progress
{
    public class CircleProgressView : View, IDensityPixels
    {
        /// <summary>
        /// Shortest arc in degrees in indeterminate mode; each step grows the arc from this length
        /// and shrinks it back to it.
        /// </summary>
        private float INDETERMINATE_MIN_SWEEP = 15;

        public CircleProgressView(Context context) : base(context)
        {
            Init(context);
        }

        /// <summary>
        /// Defaults are indeterminate, auto-starting, 0 of 100, a 4 dp white stroke, and a start of
        /// -90 degrees, which is the top of an Android canvas circle. The Paint must exist before
        /// UpdatePaint runs, and _bounds stays empty until UpdateBounds gets a size.
        /// </summary>
        private void Init(Context context)
        {
            _isIndeterminate = true;
            _autoStartAnimation = true;
            _currentProgress = 0;
            _maxProgress = 100;

            _thickness = DpToPx(4);

            _animationDuration = 3000;
            _animationSwoopDuration = 4000;
            _animationSyncDuration = 500;
            _animationSteps = 3;

            _initialStartAngle = -90f;
            _startAngle = _initialStartAngle;

            _color = Color.White;

            _paint = new Paint(PaintFlags.AntiAlias);
            UpdatePaint();

            _bounds = new RectF();
            }
        
        /// <summary>
        /// Setting the mode it already has restarts the animation. Switching mode only stores the
        /// flag and raises OnModeChanged with a null sender; the running animators stay until the
        /// next ResetAnimation or reattach.
        /// </summary>
        public void SetIndeterminate(bool indeterminate)
        {
            var isUnchanged = _isIndeterminate == indeterminate;
            var oldVal = _isIndeterminate;
            _isIndeterminate = indeterminate;

            if (isUnchanged)
            {
                ResetAnimation();
            }
            else if(oldVal != _isIndeterminate)
                OnModeChanged?.Invoke(null, _isIndeterminate);
        }

        public void SetAutoStart(bool auto)
        {
            _autoStartAnimation = auto;

            Invalidate();
        }

        /// <summary>
        /// The argument is in dp. Bounds depend on the stroke width, so they are rebuilt together
        /// with the paint.
        /// </summary>
        public void SetThickness(int thickness)
        {
            _thickness = DpToPx(thickness);
            UpdatePaint();
            UpdateBounds();

            Invalidate();
        }

        public void SetColor(Color color)
        {
            _color = color;
            UpdatePaint();

            Invalidate();
        }

        public void SetMaxProgress(float max)
        {
            _maxProgress = max;

            Invalidate();
        }

        /// <summary>
        /// In determinate mode only, animates the drawn value from its present value to the target
        /// over 500 ms, cancelling any earlier progress animator so two never write
        /// _actualProgress. In indeterminate mode the target is only stored, for the next
        /// ResetAnimation. OnProgressUpdate fires at once; OnProgressUpdateEnd fires when the
        /// animator ends, including when a later call cancels it.
        /// </summary>
        public void SetProgress(float current)
        {
            _currentProgress = current;
            if (!_isIndeterminate)
            {
                _progressAnimator?.Cancel();
                _progressAnimator = ValueAnimator.OfFloat(_actualProgress, _currentProgress);
                _progressAnimator.SetDuration(_animationSyncDuration);
                _progressAnimator.SetInterpolator(  new LinearInterpolator());
                _progressAnimator.AddUpdateListener(new UpdateListener(obj =>
                {
                    _actualProgress = obj;
                    Invalidate();
                }));

                _progressAnimator.AddListener(new EndAnimatorListener(obj =>
                {
                    OnProgressUpdateEnd?.Invoke(null, _currentProgress);
                }));
                _progressAnimator.Start();
            }

            Invalidate();
            OnProgressUpdate?.Invoke(null, _currentProgress);
        }

        public event EventHandler OnAnimationReset;
        public event EventHandler<float> OnProgressUpdate;

        public event EventHandler<float> OnProgressUpdateEnd;
        public event EventHandler<bool> OnModeChanged;

        private void UpdatePaint()
        {
            _paint.Color = _color;
            _paint.SetStyle(Paint.Style.Stroke);
            _paint.StrokeWidth = _thickness;
            _paint.StrokeCap = Paint.Cap.Butt;
        }

        /// <summary>
        /// Insets a square of side _size by padding plus the full stroke width, so the centred
        /// stroke stays inside the view. For example, _size 200, padding 10 and thickness 8 give 18
        /// to 182 on both axes.
        /// </summary>
        private void UpdateBounds()
        {
            _bounds.Set(
                PaddingLeft + _thickness,
                PaddingTop + _thickness,
                _size - PaddingLeft - _thickness,
                _size - PaddingTop - _thickness
            );
        }

        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);
            _size = w < h ? w : h;

            UpdateBounds();
        }

        /// <summary>
        /// Forces a square: the side is the smaller padded-off dimension, and the padding is added
        /// back. For example, 300 x 200 with 10 px padding all round gives 280 x 180, so the side
        /// is 180 and the result is 200 x 200.
        /// </summary>
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);

            var widthPadding = PaddingLeft + PaddingRight;
            var heightPadding = PaddingTop + PaddingBottom;

            var widthWithoutPadding = MeasuredWidth - widthPadding;
            var heightWithoutPadding = MeasuredHeight - heightPadding;
            _size = widthWithoutPadding < heightWithoutPadding ? widthWithoutPadding : heightWithoutPadding;

            SetMeasuredDimension(_size + widthPadding, _size + heightPadding);
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);

            // Sweep is progress over max times 360, so 25 of 100 gives 90 degrees; _maxProgress
            // must be non-zero. The layout editor draws the target directly because no animator
            // runs there.
            var progress = IsInEditMode ? (_currentProgress / _maxProgress) * 360 : (_actualProgress / _maxProgress) * 360;

            if (!_isIndeterminate)
                canvas.DrawArc(_bounds, _startAngle, progress, false, _paint);
            else
            {
                canvas.DrawArc(_bounds, _startAngle + _indeterminateRotateOffset, _indeterminateSweep, false, _paint);
            }
        }

        protected override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();
            if (_autoStartAnimation)
                StartAnimation();
        }

        protected override void OnDetachedFromWindow()
        {
            base.OnDetachedFromWindow();
            StopAnimation();
        }

        public void StartAnimation()
        {
            ResetAnimation();
        }

        /// <summary>
        /// Cancels all three animators first so no old listener keeps writing the drawn values,
        /// then rebuilds the animation for the current mode.
        /// </summary>
        public void ResetAnimation()
        {
            _startAngleRotate?.Cancel();
            _progressAnimator?.Cancel();
            _indeterminateAnimator?.Cancel();

            // Determinate mode turns the start point one full turn, slowing down, over 4 s while
            // the arc refills from zero over 500 ms; neither repeats.
            if (!_isIndeterminate)
            {
                _startAngle = _initialStartAngle;

                _startAngleRotate = ValueAnimator.OfFloat(_startAngle, _startAngle + 360F);
                _startAngleRotate.SetDuration(_animationSwoopDuration);
                _startAngleRotate.SetInterpolator( new DecelerateInterpolator(2.0f));
                _startAngleRotate.AddUpdateListener(new UpdateListener(obj =>
                {
                    _startAngle = obj; Invalidate();
                }));
                _startAngleRotate.Start();

                _actualProgress = 0.0f;
                _progressAnimator = ValueAnimator.OfFloat(_actualProgress, _currentProgress);
                _progressAnimator.SetDuration(_animationSyncDuration);
                _progressAnimator.SetInterpolator( new LinearInterpolator());
                _progressAnimator.AddUpdateListener( new UpdateListener(obj => { _actualProgress = obj; Invalidate();}));
                _progressAnimator.Start();
            }
            else
            {
                // Indeterminate mode chains one AnimatorSet per step so the steps play in order 0,
                // 1, 2.
                _indeterminateSweep = INDETERMINATE_MIN_SWEEP;

                _indeterminateAnimator = new AnimatorSet();
                AnimatorSet previous = null;

                //build indeterminate animator
                for (var k = 0; k < _animationSteps; k++)
                {
                    var animatorSet = CreateIndeterminateAnimator(k);

                    var builder = _indeterminateAnimator.Play(animatorSet);
                    if (previous != null)
                        builder.After(previous);

                    previous = animatorSet;
                }

                // Cancelling the chain, from StopAnimation or ResetAnimation, also ends it with
                // the cancelled flag set. Only a natural finish restarts it, which keeps the
                // spinner looping until it is stopped.
                _indeterminateAnimator.AddListener(new EndAnimatorListener(obj =>
                {
                    if (!obj)
                        //reseting
                        ResetAnimation();
                }));
                _indeterminateAnimator.Start();

                //notify the animation has been resetter
                OnAnimationReset?.Invoke(null, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Also drops the references, so a later SetProgress or ResetAnimation creates fresh
        /// animators.
        /// </summary>
        public void StopAnimation()
        {
            _startAngleRotate?.Cancel();
            _startAngleRotate = null;
            _progressAnimator?.Cancel();
            _progressAnimator = null;
            _indeterminateAnimator?.Cancel();
            _indeterminateAnimator = null;
        }

        /// <summary>
        /// One step has two phases. First the arc grows from the minimum sweep while the whole arc
        /// rotates. Then its start chases its end back to the minimum while the rotation goes on.
        /// With 3 steps, maxSweep is 240 + 15 = 255, and step k starts at -90 + 240k, which is -90,
        /// 150 and 390. The rotate offset runs 0 to 120 to 240 for step 0, then 240 to 480 for step
        /// 1.
        /// </summary>
        private AnimatorSet CreateIndeterminateAnimator(float step)
        {
            var maxSweep = (360f * (_animationSteps - 1) / _animationSteps) + INDETERMINATE_MIN_SWEEP;
            var start = -90 + step * (maxSweep - INDETERMINATE_MIN_SWEEP);

            //sweepAnimator
            var sweepAnimator = ValueAnimator.OfFloat(INDETERMINATE_MIN_SWEEP, maxSweep);
            // Integer division: 3000 / 3 / 2 = 500 ms per phase.
            sweepAnimator.SetDuration(_animationDuration / _animationSteps / 2);
            sweepAnimator.SetInterpolator(new DecelerateInterpolator(1));
            sweepAnimator.AddUpdateListener(new UpdateListener(obj =>
            {
                _indeterminateSweep = obj;
                Invalidate();
            }));

            //rotateAnimator
            var rotateAnimator1 = ValueAnimator.OfFloat(step * 720 / _animationSteps,
                            (step + .5f) * 720 / _animationSteps);
            rotateAnimator1.SetDuration(_animationDuration / _animationSteps / 2);
            rotateAnimator1.SetInterpolator(new LinearInterpolator());
            rotateAnimator1.AddUpdateListener(new UpdateListener(obj =>
            {
                _indeterminateRotateOffset = obj;
                Invalidate();
            })
            );

            //sweepAnimator2
            var sweepAnimator2 = ValueAnimator.OfFloat(start, start + maxSweep
                                                                 - INDETERMINATE_MIN_SWEEP);
            sweepAnimator2.SetDuration(_animationDuration / _animationSteps / 2);
            sweepAnimator2.SetInterpolator(new DecelerateInterpolator(1));
            sweepAnimator2.AddUpdateListener(new UpdateListener(obj =>
            {
                _startAngle = obj;
                // Holds the arc's end still while its start advances: the sweep falls from 255 to
                // 15 as the start moves 240 degrees.
                _indeterminateSweep = maxSweep - _startAngle + start;
                Invalidate();
            })
            );

            //rotateAnimator2
            var rotateAnimator2 = ValueAnimator.OfFloat((step + .5f) * 720
                                                                 / _animationSteps, (step + 1) * 720 / _animationSteps);
            rotateAnimator2.SetDuration(_animationDuration / _animationSteps / 2);
            rotateAnimator2.SetInterpolator(new LinearInterpolator());
            // No Invalidate here, because sweepAnimator2 runs alongside for the same duration and
            // redraws.
            rotateAnimator2.AddUpdateListener(new UpdateListener(obj =>
            {
                _indeterminateRotateOffset = obj;
            })
            );

            var set = new AnimatorSet();
            set.Play(sweepAnimator).With(rotateAnimator1);
            // Starts after rotateAnimator1, which lasts as long as sweepAnimator, so the two
            // phases play back to back.
            set.Play(sweepAnimator2).With(rotateAnimator2).After(rotateAnimator1);

            return set;
        }

        /// <summary>
        /// Uses the application's display metrics and truncates, so 4 dp at density 2.0 gives 8 px.
        /// </summary>
        public int DpToPx(int dp)
        {
            return (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, dp, Application.Context.Resources.DisplayMetrics);
        }

        private bool _isIndeterminate;
        private bool _autoStartAnimation;
        private float _currentProgress;

        private float _maxProgress;
        private float _indeterminateSweep;
        private float _indeterminateRotateOffset;

        private int _thickness;

        private int _animationDuration;
        private int _animationSwoopDuration;
        private int _animationSyncDuration;
        private int _animationSteps;

        private float _initialStartAngle;
        private float _startAngle;

        private Color _color;
        private Paint _paint;
        private RectF _bounds;
        private int _size;

        /// <summary>
        /// The drawn progress, which moves toward _currentProgress.
        /// </summary>
        private float _actualProgress;
        private ValueAnimator _startAngleRotate;
        private ValueAnimator _progressAnimator;
        private AnimatorSet _indeterminateAnimator;

        #region Helper classes
        /// <summary>
        /// Passes whether the animator was cancelled, since Android calls OnAnimationCancel before
        /// OnAnimationEnd. Each animator gets its own instance, so the flag never needs resetting.
        /// </summary>
        private class EndAnimatorListener : Java.Lang.Object,  Animator.IAnimatorListener
        {
            public EndAnimatorListener(System.Action<bool> action)
        {
                _action = action;
            }

            public void OnAnimationCancel(Animator animation)
            {
                _cancelled = true;
            }

            public void OnAnimationEnd(Animator animation)
            {
                _action(_cancelled);
            }

            public void OnAnimationRepeat(Animator animation)
            {
            }

            public void OnAnimationStart(Animator animation)
            {
            }

            private System.Action<bool> _action;
            private bool _cancelled;
        }



        private class UpdateListener : Java.Lang.Object,  ValueAnimator.IAnimatorUpdateListener
        {
            private System.Action<float> _action;

            public UpdateListener(System.Action<float> action)
            {
                _action = action;
            }

            /// <summary>
            /// Every animator here is built with OfFloat, so the value is a float.
            /// </summary>
            public void OnAnimationUpdate(ValueAnimator animation)
            {
                _action((float)animation.AnimatedValue);
            }
        }
        #endregion
    }
}
