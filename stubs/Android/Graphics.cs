/*
 * Stand-in for Android.Graphics (colours, paints, geometry, matrices, typefaces, bitmaps),
 * Android.Graphics.Drawables, Android.Util and the support library's DrawableCompat. Nothing is
 * drawn: a bitmap keeps its encoded bytes, a drawable its resource name, a typeface its asset name.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using Android.Content.Res;
using Android.Runtime;

namespace Android.Graphics
{
    public struct Color
    {
        public Color(int argb)
        {
            A = (byte)(argb >> 24);
            R = (byte)(argb >> 16);
            G = (byte)(argb >> 8);
            B = (byte)argb;
        }

        public Color(byte r, byte g, byte b, byte a = 255)
        {
            A = a;
            R = r;
            G = g;
            B = b;
        }

        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }

        public static Color Black => new Color(0, 0, 0);
        public static Color White => new Color(255, 255, 255);
        public static Color Gray => new Color(136, 136, 136);
        public static Color Red => new Color(255, 0, 0);
        public static Color Transparent => new Color(0, 0, 0, 0);

        public int ToArgb() => (A << 24) | (R << 16) | (G << 8) | B;

        public static implicit operator int(Color c) => c.ToArgb();

        /// <summary>
        /// Parses #RRGGBB and #AARRGGBB.
        /// </summary>
        public static Color ParseColor(string colorString)
        {
            var hex = colorString?.TrimStart('#') ?? "";
            // Only hex forms are read here: colour names such as red, which Android's parseColor
            // accepts, throw here, as does a hex string of any length other than 6 or 8.
            if ((hex.Length != 6 && hex.Length != 8) || !uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var value))
            {
                throw new ArgumentException("Unknown color: " + colorString);
            }
            return new Color((int)(hex.Length == 6 ? value | 0xff000000 : value));
        }

        public override string ToString() => "#" + ((uint)ToArgb()).ToString("x8");
    }

    [Flags]
    public enum PaintFlags
    {
        AntiAlias = 1,
        UnderlineText = 8
    }

    public enum TypefaceStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldItalic = 3
    }

    public class Paint : Java.Lang.Object
    {
        public sealed class Style : Java.Lang.Object
        {
            public static readonly Style Stroke = new Style();
        }

        public sealed class Cap : Java.Lang.Object
        {
            public static readonly Cap Butt = new Cap();
        }

        public Paint()
        {
        }

        public Paint(PaintFlags flags)
        {
            Flags = flags;
        }

        public PaintFlags Flags { get; set; }

        public Color Color { get; set; }

        public float StrokeWidth { get; set; }

        public Cap StrokeCap { get; set; }

        /// <summary>
        /// Kept apart from Flags in this stub, whereas on Android setting underlined text sets the
        /// UnderlineText flag bit and reading it tests that bit.
        /// </summary>
        public bool UnderlineText { get; set; }

        public Typeface Typeface { get; private set; }

        /// <summary>
        /// The style is dropped in this stub; on Android it decides whether shapes are filled,
        /// stroked or both.
        /// </summary>
        public void SetStyle(Style style)
        {
        }

        public Typeface SetTypeface(Typeface typeface) => Typeface = typeface;
    }

    public class Canvas : Java.Lang.Object
    {
        public virtual void DrawArc(RectF oval, float startAngle, float sweepAngle, bool useCenter, Paint paint)
        {
        }
    }

    public class PorterDuff : Java.Lang.Object
    {
        public sealed class Mode : Java.Lang.Object
        {
            public static readonly Mode SrcAtop = new Mode();
        }
    }

    public class Point : Java.Lang.Object
    {
        public int X;
        public int Y;

        public void Set(int x, int y)
        {
            X = x;
            Y = y;
        }
    }

    public class PointF : Java.Lang.Object
    {
        public float X { get; set; }
        public float Y { get; set; }

        public void Set(float x, float y)
        {
            X = x;
            Y = y;
        }
    }

    public class Rect : Java.Lang.Object
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;

        public void Set(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public int Width() => Right - Left;

        public int Height() => Bottom - Top;
    }

    public class RectF : Java.Lang.Object
    {
        public float Left;
        public float Top;
        public float Right;
        public float Bottom;

        public void Set(float left, float top, float right, float bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }
    }

    /// <summary>
    /// A 3x3 affine matrix, row by row.
    /// </summary>
    public class Matrix : Java.Lang.Object
    {
        public const int MscaleX = 0;
        public const int MtransX = 2;
        public const int MscaleY = 4;
        public const int MtransY = 5;

        private readonly float[] _v = { 1, 0, 0, 0, 1, 0, 0, 0, 1 };

        public void Set(Matrix src) => Array.Copy(src._v, _v, 9);

        public void GetValues(float[] values) => Array.Copy(_v, values, 9);

        public bool PostTranslate(float dx, float dy) => Post(1, 0, dx, 0, 1, dy);

        public bool PostScale(float sx, float sy) => Post(sx, 0, 0, 0, sy, 0);

        public bool PostScale(float sx, float sy, float px, float py) => Post(sx, 0, px - sx * px, 0, sy, py - sy * py);

        private bool Post(float a, float b, float c, float d, float e, float f)
        {
            var m = (float[])_v.Clone();
            for (var col = 0; col < 3; col++)
            {
                _v[col] = a * m[col] + b * m[3 + col] + c * m[6 + col];
                _v[3 + col] = d * m[col] + e * m[3 + col] + f * m[6 + col];
            }
            return true;
        }
    }

    public class Typeface : Java.Lang.Object
    {
        private Typeface(string name, TypefaceStyle style)
        {
            Name = name;
            Style = style;
        }

        public static Typeface Default { get; } = new Typeface("sans-serif", TypefaceStyle.Normal);

        public static Typeface DefaultBold { get; } = new Typeface("sans-serif", TypefaceStyle.Bold);

        public string Name { get; }

        public TypefaceStyle Style { get; }

        /// <summary>
        /// The font files are not here: the typeface only keeps the asset's name.
        /// </summary>
        public static Typeface CreateFromAsset(AssetManager mgr, string path) => new Typeface(path, TypefaceStyle.Normal);
    }

    /// <summary>
    /// Keeps the encoded image bytes as they are; compressing writes them back unchanged.
    /// </summary>
    public class Bitmap : Java.Lang.Object
    {
        public sealed class CompressFormat : Java.Lang.Object
        {
            public static CompressFormat Jpeg { get; } = new CompressFormat();
            public static CompressFormat Png { get; } = new CompressFormat();
        }

        internal Bitmap(byte[] bytes)
        {
            Bytes = bytes;
        }

        internal byte[] Bytes { get; private set; }

        public async Task<bool> CompressAsync(CompressFormat format, int quality, Stream stream)
        {
            if (Bytes == null)
            {
                return false;
            }
            await stream.WriteAsync(Bytes, 0, Bytes.Length);
            return true;
        }

        public void Recycle() => Bytes = null;
    }

    public static class BitmapFactory
    {
        public static Task<Bitmap> DecodeByteArrayAsync(byte[] data, int offset, int length)
        {
            // Any non-empty byte range becomes a bitmap here, whereas Android gives null for bytes
            // it cannot decode as an image.
            return Task.FromResult(data == null || length <= 0 ? null : new Bitmap(data.AsSpan(offset, length).ToArray()));
        }

        public static async Task<Bitmap> DecodeFileAsync(string pathName)
        {
            // Likewise any existing file is accepted, image or not; only a missing file gives
            // null.
            return File.Exists(pathName) ? new Bitmap(await File.ReadAllBytesAsync(pathName)) : null;
        }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        /// <summary>
        /// The resource the drawable was loaded from.
        /// </summary>
        internal string Name { get; set; }

        public int Alpha { get; private set; } = 255;

        /// <summary>
        /// Always -1 in this stub, the value Android uses for a drawable with no intrinsic size,
        /// even for a drawable loaded from an image resource.
        /// </summary>
        public int IntrinsicWidth => -1;

        public int IntrinsicHeight => -1;

        public virtual void SetAlpha(int alpha) => Alpha = alpha;

        public override string ToString() => Name ?? GetType().Name;
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color)
        {
            Color = color;
        }

        public Color Color { get; }

        public override string ToString() => "color " + Color;
    }

    public class GradientDrawable : Drawable
    {
        public int Color { get; private set; }

        public int StrokeWidth { get; private set; }

        public void SetColor(int argb) => Color = argb;

        /// <summary>
        /// Only the width is kept; the stroke colour is ignored, unlike Android's GradientDrawable.
        /// </summary>
        public void SetStroke(int width, Color color) => StrokeWidth = width;
    }
}

namespace Android.Support.V4.Graphics.Drawable
{
    public static class DrawableCompat
    {
        public static Android.Graphics.Drawables.Drawable Wrap(Android.Graphics.Drawables.Drawable drawable) => drawable;

        /// <summary>
        /// The tint is ignored in this stub, so a drawable keeps its colours, while the support
        /// library tints it by the list.
        /// </summary>
        public static void SetTintList(Android.Graphics.Drawables.Drawable drawable, ColorStateList tint)
        {
        }
    }
}

namespace Android.Util
{
    public interface IAttributeSet : IJavaObject
    {
    }

    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1,
        Sp = 2
    }

    public enum DisplayMetricsDensity
    {
        Xxhigh = 480
    }

    /// <summary>
    /// A 1080 x 1920 screen at 480 dpi.
    /// </summary>
    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; set; } = 3;

        public float ScaledDensity { get; set; } = 3;

        public DisplayMetricsDensity DensityDpi { get; set; } = DisplayMetricsDensity.Xxhigh;

        public int WidthPixels { get; set; } = 1080;

        public int HeightPixels { get; set; } = 1920;
    }

    public class TypedValue : Java.Lang.Object
    {
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics)
        {
            switch (unit)
            {
                case ComplexUnitType.Dip:
                    return value * metrics.Density;
                case ComplexUnitType.Sp:
                    return value * metrics.ScaledDensity;
                default:
                    return value;
            }
        }
    }
}
