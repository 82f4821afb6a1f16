/*
 * A full-size image viewer that supports one-finger drag and two-finger pinch zoom through the
 * ImageView's matrix. SetImage resets both matrices and starts loading via
 * Drawables.FromImageService. As a Glide listener, OnResourceReady fits the image to the view
 * width and centres it vertically. OnTouch snapshots the matrix when a gesture starts, and each
 * Move rebuilds the matrix from that snapshot, so offsets are measured from the gesture's start.
 * Dragging keeps at least _border pixels of the image on screen, and zoom is clamped between
 * MIN_ZOOM and MAX_ZOOM.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Com.Bumptech.Glide.Load.Engine;
using Com.Bumptech.Glide.Request;
using Com.Bumptech.Glide.Request.Target;
using Zaldenia.Android.UI;
using Microsoft.AppCenter.Crashes;
using System;

namespace welmetro.vissengids.droid.UI.Elements
{
    public class AppZoomView : LinearLayout, View.IOnTouchListener, IRequestListener
    {
        Context _context;
        ImageView _image;

        public AppZoomView(Context context) : base(context)
        {
            Init(context);
        }

        void Init(Context context)
        {
            _context = context;

            this.LayoutParameters       = new LayoutParams(-1, -1);
            this.SetBackgroundColor(Color.White);

            _image = new ImageView(_context)
            {
                LayoutParameters        = new LayoutParams(-1, -1)
            };

            // Matrix scale type is required for ImageMatrix to affect drawing.
            _image.SetScaleType(ImageView.ScaleType.Matrix);
            _image.SetOnTouchListener(this);
            AddView(_image);
        }

        public void SetImage(string url)
        {
            // Fresh matrices keep a previous image's pan and zoom from carrying over. Before the
            // first call both are null, and OnTouch ignores input.
            _matrix = new Matrix();
            _savedMatrix = new Matrix();
            _image.ImageMatrix = _matrix;
            Drawables.FromImageService(_image, url);
        }

        public bool OnTouch(View v, MotionEvent e)
        {
            // Until SetImage has run, touches are consumed but do nothing.
            if (
                _matrix         == null
                ||  _savedMatrix    == null
            )
            {
                return true;
            }

            try
            {
                switch (e.Action)
                {
                    case MotionEventActions.Down:
                        // Snapshot at finger down. Each Move restores this snapshot and applies
                        // the total offset since _start.
                        _savedMatrix.Set(_matrix);
                        _start.Set(e.GetX(), e.GetY());
                        _mode = Mode.Drag;

                        break;
                    // When the second finger lands, the code records the starting finger distance
                    // and their midpoint. Later zoom scale is current distance divided by
                    // _distance, pivoted on _end.
                    case MotionEventActions.Pointer2Down:
                    case MotionEventActions.Pointer1Down:
                        _distance = Spacing(e);
                        _savedMatrix.Set(_matrix);
                        MidPoint(_end, e);
                        _mode = Mode.Zoom;

                        break;
                    case MotionEventActions.Up:
                    case MotionEventActions.Pointer1Up:
                    case MotionEventActions.Pointer2Up:
                        // Lifting any finger ends the gesture. A finger left on screen does not
                        // resume dragging until a new Down.
                        _mode = Mode.None;

                        break;
                    case MotionEventActions.Move:
                        switch (_mode)
                        {
                            case Mode.Drag:

                                _matrix.Set(_savedMatrix);

                                // The current translation and scale are read back so the drag can
                                // be clamped.
                                float[] values = new float[9];
                                _matrix.GetValues(values);

                                float translateX = values[Matrix.MtransX];
                                float translateY = values[Matrix.MtransY];


                                 if (_image.Drawable == null)
                                {
                                    return true;
                                }

                                // The image's displayed size in view pixels, taking the current
                                // zoom into account.
                                float width = values[Matrix.MscaleX] * _image.Drawable.IntrinsicWidth;
                                float height = values[Matrix.MscaleY] * _image.Drawable.IntrinsicHeight;

                                float newX = e.GetX() - _start.X;
                                float newY = e.GetY() - _start.Y;

                                float newTranslateX = translateX + newX;
                                float newTranslateY = translateY + newY;

                                // For example, Width 1000, translateX 800 and a +300 drag give
                                // 1100 > 920, so newX becomes 1000-800-80 = 120. That leaves the
                                // image's left edge at 920, with 80px still visible.
                                if (newTranslateX > Width - _border)
                                {
                                    newX = Width - translateX - _border;
                                }

                                if (newTranslateY > Height - _border)
                                {
                                    newY = Height - translateY - _border;
                                }

                                // Dragging up stops when the image's bottom edge would pass above
                                // _border pixels from the top; newY is cut so the bottom edge
                                // lands exactly there.
                                if (newTranslateY < -(height - _border))
                                {
                                    newY = -(height + translateY - _border);
                                }

                                if (newTranslateX < -(width - _border))
                                {
                                    newX = -(width + translateX - _border);
                                }

                                _matrix.PostTranslate(newX, newY);

                                break;
                            case Mode.Zoom:


                                // Zoom only reacts with exactly two pointers; moves with three or
                                // more fingers are ignored.
                                if (e.PointerCount == 2)
                                {
                                    float newDist = Spacing(e);

                                    // Finger distances of 10px or less leave the matrix unchanged,
                                    // so nearly touching fingers cannot shrink the image toward
                                    // nothing.
                                    if (newDist > 10f)
                                    {
                                        _matrix.Set(_savedMatrix);
                                        // For example, fingers that started 200px apart and are
                                        // now 300px apart give scale 1.5 relative to the snapshot.
                                        float scale = newDist / _distance;
                                        _matrix.PostScale(scale, scale, _end.X, _end.Y);
                                    }

                                    float[] matrixValues = new float[9];
                                    _matrix.GetValues(matrixValues);
                                    float scaleX = matrixValues[Matrix.MscaleX];
                                    float scaleY = matrixValues[Matrix.MscaleY];

                                    // Only scaleX is tested, and both axes are corrected by their
                                    // own ratio. For example, scaleX 0.4 gets PostScale 0.5/0.4 =
                                    // 1.25, which brings it back to 0.5.
                                    if (scaleX <= MIN_ZOOM)
                                    {
                                        _matrix.PostScale(MIN_ZOOM / scaleX, MIN_ZOOM / scaleY, _end.X, _end.Y);
                                    }
                                    else if (scaleX >= MAX_ZOOM)
                                    {
                                        _matrix.PostScale(MAX_ZOOM / scaleX, MAX_ZOOM / scaleY, _end.X, _end.Y);
                                    }
                                }

                                break;
                        }
                        break;
                    case MotionEventActions.Cancel:
                        break;
                    case MotionEventActions.Outside:
                        break;
                    default:
                        break;
                }
                // Reassigned after every event, not only moves, so the view redraws with the
                // current matrix.
                _image.ImageMatrix = _matrix;
            } catch (ObjectDisposedException exception)
            {
                Crashes.TrackError(exception);
            }

            // Returning true claims the whole gesture, so later Move and Up events keep arriving
            // here.
            return true;
        }

        public bool OnLoadFailed(GlideException p0, Java.Lang.Object p1, ITarget p2, bool p3)
        {
            // Returning false lets Glide's target handle the failure in its usual way.
            return false;
        }

        /// <summary>
        /// Returning false lets Glide still place the resource on the target. For example, with a
        /// 1080x1920 view and a 540x720 image, scale is 2, the scaled height is 1440, and
        /// translateY is (1920-1440)/2 = 240.
        /// </summary>
        public bool OnResourceReady(Java.Lang.Object p0, Java.Lang.Object p1, ITarget p2, Com.Bumptech.Glide.Load.DataSource p3, bool p4)
        {
            if (p0 == null)
            {
                return false;
            }

            Drawable d = p0 as Drawable;

            // When the ImageView has no drawable yet, the fit is skipped and the matrix is left
            // unchanged.
            if (_image != null && _image.Drawable != null)
            {
                int imageWidth          = d.IntrinsicWidth;
                int imageHeight         = d.IntrinsicHeight;
                 
                int imageViewWidth      = _image.Width;
                int imageViewHeight     = _image.Height;

                float scale             = 1;

                if (imageWidth != imageViewWidth)
                {
                    // The scale divides the view width by the ImageView's current drawable width.
                    scale = (float)_image.Width / _image.Drawable.IntrinsicWidth;
                }

                float thumb1Height              = imageHeight * scale;

                float thumbTranslateY           = (imageViewHeight - thumb1Height) * 0.5f;

                // Post operations compose with whatever _matrix already holds, including any pan
                // or zoom made before this callback.
                _matrix.PostScale(scale, scale);
                _matrix.PostTranslate(0, thumbTranslateY);

                _image.ImageMatrix              = _matrix;
            }
            return false;
        }

        private float Spacing(MotionEvent e)
        {
            // Straight-line distance between the first two pointers. For example, points (0,0) and
            // (30,40) give 50.
            float x = e.GetX(0) - e.GetX(1);
            float y = e.GetY(0) - e.GetY(1);
            return (float)Math.Sqrt(x * x + y * y);
        }

        private void MidPoint(PointF point, MotionEvent e)
        {
            // Writes into the given PointF, which is _end when called from OnTouch.
            float x = e.GetX(0) + e.GetX(1);
            float y = e.GetY(0) + e.GetY(1);
            point.Set(x / 2, y / 2);
        }

        /// <summary>
        /// Overwritten at every second-finger press before a zoom move can divide by it.
        /// </summary>
        float _distance = 1.0f;
        /// <summary>
        /// Number of pixels of the image kept visible at each edge while dragging.
        /// </summary>
        int _border = 80;
        /// <summary>
        /// These limits are absolute matrix scale values, so they include any fit scale applied by
        /// OnResourceReady.
        /// </summary>
        float MAX_ZOOM = 3f;
        float MIN_ZOOM = 0.5f;

        Matrix _matrix;
        Matrix _savedMatrix;
        Mode _mode = Mode.None;

        PointF _start = new PointF();
        PointF _end = new PointF();

        /// <summary>
        /// In None mode, Move events leave the matrix unchanged.
        /// </summary>
        enum Mode
        {
            None,
            Drag,
            Zoom
        }
    }
}
