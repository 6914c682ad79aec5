// Stands in for Android.Graphics: colours, paints, paths and rectangles keep their values; Canvas
// drawing does nothing (there is no screen); Bitmap and BitmapFactory hand on to SkiaSharp, so
// images are really decoded, cropped and encoded.
using System;
using System.IO;
using SkiaSharp;

namespace Android.Graphics
{
    public struct Color
    {
        public byte A, R, G, B;

        public Color(int r, int g, int b, int a = 255)
        {
            R = (byte)r; G = (byte)g; B = (byte)b; A = (byte)a;
        }

        public Color(int argb) : this((argb >> 16) & 0xff, (argb >> 8) & 0xff, argb & 0xff, (argb >> 24) & 0xff)
        {
        }

        public static Color White => new Color(255, 255, 255);
        public static Color Transparent => new Color(0, 0, 0, 0);

        /// <summary>
        /// Only the #RRGGBB and #AARRGGBB forms are read. Android's parseColor also accepts colour
        /// names such as red.
        /// </summary>
        public static Color ParseColor(string colorString) => new Color((int)Convert.ToUInt32((colorString.Length == 7 ? "#ff" + colorString.Substring(1) : colorString).Substring(1), 16));

        public int ToArgb() => (A << 24) | (R << 16) | (G << 8) | B;

        public static explicit operator int(Color color) => color.ToArgb();
    }

    [Flags]
    public enum PaintFlags
    {
        AntiAlias = 1,
        UnderlineText = 8,
        StrikeThruText = 16
    }

    public class Paint : Java.Lang.Object
    {
        public Paint()
        {
        }

        public Paint(PaintFlags flags)
        {
            Flags = flags;
        }

        public PaintFlags Flags { get; set; }
        public bool AntiAlias { get; set; }
        public Color Color { get; set; }
        public float StrokeWidth { get; set; }
        public Style PaintStyle { get; private set; } = Style.Fill;
        public Xfermode Xfermode { get; private set; }

        public void SetStyle(Style style) => PaintStyle = style;

        public Xfermode SetXfermode(Xfermode xfermode) => Xfermode = xfermode;

        public class Style : Java.Lang.Object
        {
            public static readonly Style Fill = new Style(), Stroke = new Style(), FillAndStroke = new Style();
        }
    }

    public class Xfermode : Java.Lang.Object
    {
    }

    public class PorterDuffXfermode : Xfermode
    {
        public PorterDuffXfermode(PorterDuff.Mode mode)
        {
            Mode = mode;
        }

        public PorterDuff.Mode Mode { get; }
    }

    public class PorterDuff : Java.Lang.Object
    {
        public class Mode : Java.Lang.Object
        {
            public static readonly Mode SrcAtop = new Mode(), DstIn = new Mode();
        }
    }

    public class Rect : Java.Lang.Object
    {
        public int Left, Top, Right, Bottom;

        public Rect(int left, int top, int right, int bottom)
        {
            Left = left; Top = top; Right = right; Bottom = bottom;
        }
    }

    public class RectF : Java.Lang.Object
    {
        public float Left, Top, Right, Bottom;

        public RectF()
        {
        }

        public RectF(float left, float top, float right, float bottom)
        {
            Left = left; Top = top; Right = right; Bottom = bottom;
        }

        public float Width() => Right - Left;
        public float Height() => Bottom - Top;
    }

    /// <summary>Keeps its points, so ComputeBounds gives the real bounds.</summary>
    public class Path : Java.Lang.Object
    {
        readonly System.Collections.Generic.List<(float X, float Y)> points = new System.Collections.Generic.List<(float, float)>();

        public void MoveTo(float x, float y) => points.Add((x, y));
        public void LineTo(float x, float y) => points.Add((x, y));
        public void Close()
        {
        }

        /// <summary>
        /// The radii and direction are ignored. The two corners are kept only so that ComputeBounds
        /// covers the rectangle.
        /// </summary>
        public void AddRoundRect(RectF rect, float rx, float ry, Direction dir)
        {
            points.Add((rect.Left, rect.Top));
            points.Add((rect.Right, rect.Bottom));
        }

        public void ComputeBounds(RectF bounds, bool exact)
        {
            if (points.Count == 0) { bounds.Left = bounds.Top = bounds.Right = bounds.Bottom = 0; return; }
            bounds.Left = bounds.Top = float.MaxValue;
            bounds.Right = bounds.Bottom = float.MinValue;
            foreach (var (x, y) in points)
            {
                bounds.Left = System.Math.Min(bounds.Left, x); bounds.Right = System.Math.Max(bounds.Right, x);
                bounds.Top = System.Math.Min(bounds.Top, y); bounds.Bottom = System.Math.Max(bounds.Bottom, y);
            }
        }

        public class Direction : Java.Lang.Object
        {
            public static readonly Direction Cw = new Direction();
        }
    }

    public class Matrix : Java.Lang.Object
    {
    }

    /// <summary>Drawing does nothing; the size is that of its bitmap or the one the screen gives.</summary>
    public class Canvas : Java.Lang.Object
    {
        public Canvas(Bitmap bitmap)
        {
            Width = bitmap.Width;
            Height = bitmap.Height;
        }

        public Canvas(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }
        public int Height { get; }

        public void DrawPath(Path path, Paint paint)
        {
        }

        public void DrawRect(Rect rect, Paint paint)
        {
        }

        public void DrawBitmap(Bitmap bitmap, float left, float top, Paint paint)
        {
        }

        /// <summary>
        /// Nothing is saved and this always returns 1, whereas Android returns the save count that
        /// Restore later balances.
        /// </summary>
        public int SaveLayer(float left, float top, float right, float bottom, Paint paint, int saveFlags) => 1;

        public void Restore()
        {
        }
    }

    public class Bitmap : Java.Lang.Object
    {
        internal readonly SKBitmap Skia;

        internal Bitmap(SKBitmap skia)
        {
            Skia = skia;
        }

        public int Width => Skia.Width;
        public int Height => Skia.Height;

        public static Bitmap CreateBitmap(int width, int height, Config config) => new Bitmap(new SKBitmap(width, height));

        /// <summary>
        /// The matrix and filter are ignored; Android would apply the matrix to the cropped pixels.
        /// </summary>
        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
        {
            var result = new SKBitmap(width, height);
            if (!source.Skia.ExtractSubset(result, new SKRectI(x, y, x + width, y + height)))
                throw new ArgumentException("x + width must be <= bitmap.width()");
            return new Bitmap(result);
        }

        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            using (var image = SKImage.FromBitmap(Skia))
            using (var data = image.Encode(format.Skia, quality))
                data.SaveTo(stream);
            return true;
        }

        protected override void Dispose(bool disposing) => Skia.Dispose();

        public class Config : Java.Lang.Object
        {
            public static readonly Config Argb8888 = new Config();
        }

        public class CompressFormat : Java.Lang.Object
        {
            internal readonly SKEncodedImageFormat Skia;

            CompressFormat(SKEncodedImageFormat skia)
            {
                Skia = skia;
            }

            public static readonly CompressFormat Png = new CompressFormat(SKEncodedImageFormat.Png);
        }
    }

    public static class BitmapFactory
    {
        /// <summary>
        /// opts is ignored, so no sampling or bounds-only decode takes place. A failed decode gives
        /// null, as on Android.
        /// </summary>
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length, Options opts = null)
        {
            var bitmap = SKBitmap.Decode(new ReadOnlySpan<byte>(data, offset, length));
            return bitmap == null ? null : new Bitmap(bitmap);
        }

        public class Options : Java.Lang.Object
        {
        }
    }
}
