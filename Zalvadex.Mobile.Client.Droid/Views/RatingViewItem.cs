/*
 * Draws one star of a rating view. BuildStar traces a star outline into path, sized by Width1 and
 * Height1, and makes a mask bitmap of the same bounds. OnDraw fills the star with the unrated
 * colour. When isRated is set, it lays a rectangle of FillColor, limited by RightRect and
 * BottomRect, and keeps only the part inside the star mask. Last, it strokes the outline. Size and
 * colour setters call Refresh to rebuild the path and the mask.
 */
using System;
using System.Runtime;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Lang;

namespace Zalvadex.Mobile.Client.Droid.Views
{
    public class RatingViewItem : Android.Views.View
    {
        int height1 = 30;
        int width1 = 30;
        Color unRatedFillColor = Color.White;
        Color fillColor = Color.White;
        int topXPoint;
        int topYpoint;
        int height;
        int width;
        Color strokeColor;
        int strokeWidth;
        /// <summary>
        /// Trigonometric factors, fixed in BuildStar, that scale topXPoint and height into the
        /// star's vertex positions.
        /// </summary>
        double x1;
        double x2;
        double x3;
        double y1;
        double y2;
        double y3;
        Canvas starCanvas;
        RectF bounds;
        Paint starPaint;
        Path path;
        /// <summary>
        /// Right and bottom edges of the rated rectangle in view pixels; their setters trigger no
        /// rebuild or redraw.
        /// </summary>
        int rightRect;
        int bottomRect;
        Bitmap starBitmap;
        Bitmap backBitmap;
        internal RatingView ratingView;
        /// <summary>
        /// When false, OnDraw shows only the unrated fill and the outline.
        /// </summary>
        internal bool isRated;
        /// <summary>
        /// Size of the current starBitmap, compared in BuildStar to decide whether a new bitmap is
        /// needed.
        /// </summary>
        float starcanvasWidth;
        float starCanvasHeight;
        float canVasWidth;
        float canVasHeight;

        public int BottomRect
        {
            get
            {
                return bottomRect;
            }
            set
            {
                bottomRect = value;
            }
        }

        public Color FillColor
        {
            get
            {
                return fillColor;
            }

            set
            {
                fillColor = value;
                Refresh();
            }
        }

        public int Height1
        {
            get
            {
                return height1;
            }

            set
            {
                height1 = value;
                Refresh();
            }
        }

        public int RightRect
        {
            get
            {
                return rightRect;
            }

            set
            {
                rightRect = value;
            }
        }

        public Color StrokeColor
        {
            get
            {
                return strokeColor;
            }

            set
            {
                strokeColor = value;
                Refresh();
            }
        }

        public int StrokeWidth
        {
            get
            {
                return strokeWidth;
            }

            set
            {
                strokeWidth = value;
            }
        }

        public Color UnRatedFillColor
        {
            get
            {
                return unRatedFillColor;
            }

            set
            {
                unRatedFillColor = value;
                Refresh();
            }
        }

        public int Width1
        {
            get
            {
                return width1;
            }

            set
            {
                width1 = value;
                Refresh();
            }
        }

        /// <summary>
        /// Builds the star at once, so that path, starPaint and starBitmap exist before the first
        /// OnDraw.
        /// </summary>
        public RatingViewItem(Context context, RatingView ratingView) : base(context)
        {
            this.ratingView = ratingView;
            // Taken from the settings once, here; Refresh keeps a colour set later through FillColor.
            fillColor = ratingView.RatingViewSettings.RatedFill;
            SetPadding(0, 0, 0, 0);
            BuildStar();
        }

        /// <summary>
        /// These two constructors build no star, so path, starPaint and starBitmap stay null until
        /// a size or colour setter calls Refresh.
        /// </summary>
        public RatingViewItem(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public RatingViewItem(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        void BuildStar()
        {
            starPaint = new Paint();
            path = new Path();
            starPaint.SetStyle(Paint.Style.Stroke);
            x1 = Java.Lang.Math.Sin(Java.Lang.Math.ToRadians(49));
            x2 = Java.Lang.Math.Sin(Java.Lang.Math.ToRadians(22));
            x3 = Java.Lang.Math.Sin(Java.Lang.Math.ToRadians(41));
            y1 = Java.Lang.Math.Cos(Java.Lang.Math.ToRadians(68.5));
            y2 = Java.Lang.Math.Sin(Java.Lang.Math.ToRadians(37.6));
            y3 = Java.Lang.Math.Cos(Java.Lang.Math.ToRadians(75.5));
            // Example with the default 30 by 30: topXPoint is 15, the tip is at (15, 0) and the
            // outer left point is at (0, (int)(30 * y1)).
            height = Height1;
            width = width1;
            topXPoint = width / 2;
            topYpoint = 0;

            // Ten vertices, from the tip around the outline and back to it, then closed; each int
            // cast truncates its coordinate.
            path.MoveTo(topXPoint, topYpoint);
            path.LineTo((int)(topXPoint * x1), (int)(height * y1));
            path.LineTo(0, (int)(height * y1));
            path.LineTo((int)(topXPoint - (topXPoint * x2)), (int)(height * y2));
            path.LineTo((int)(topXPoint - (topXPoint * x3)), height);
            path.LineTo(topXPoint, (int)(height * x1));
            path.LineTo((int)(topXPoint + (topXPoint * x3)), height);
            path.LineTo((int)(topXPoint * x2) + topXPoint, (int)(height * y2));
            path.LineTo(width, (int)(height * y1));
            path.LineTo((int)(topXPoint + (topXPoint * y3)), (int)(height * y1));
            path.LineTo(topXPoint, topYpoint);
            path.Close();

            bounds = new RectF();
            // bounds is the exact extent of the path, so the mask bitmap fits the star as drawn
            // rather than Width1 by Height1.
            path.ComputeBounds(bounds, true);
            // The mask bitmap is replaced when the width or the height differs from the last size.
            if (starBitmap == null || (bounds.Width() > 0 && bounds.Height() > 0 && (starcanvasWidth != bounds.Width() || starCanvasHeight != bounds.Height())))
            {
                starBitmap = Bitmap.CreateBitmap((int)bounds.Width(), (int)bounds.Height(), Bitmap.Config.Argb8888);
                starcanvasWidth = bounds.Width();
                starCanvasHeight = bounds.Height();
            }
            //create canva
            starCanvas = new Canvas(starBitmap);
        }

        /// <summary>
        /// Paints the filled star into the mask bitmap on every draw; only its alpha matters to the
        /// DstIn step in OnDraw.
        /// </summary>
        void initialDraw()
        {
            starPaint.SetStyle(Paint.Style.FillAndStroke);
            starPaint.AntiAlias = true;
            starPaint.Color = FillColor;
            Rect src = new Rect(0, 0, RightRect, BottomRect);
            starCanvas.DrawPath(path, starPaint);
        }

        protected override void OnDraw(Canvas canvas)
        {
            initialDraw();
            //Initial draw the path using the white color as required
            Paint unRatedPaint = new Paint();
            unRatedPaint.Color = UnRatedFillColor;
            unRatedPaint.SetStyle(Paint.Style.Fill);
            unRatedPaint.AntiAlias = true;
            canvas.DrawPath(path, unRatedPaint);
            // A new bitmap of the star's bounds holds the rated rectangle; it stays transparent
            // when isRated is false, so the masking step then adds nothing.
            Bitmap bitmap = Bitmap.CreateBitmap((int)bounds.Width(), (int)bounds.Height(), Bitmap.Config.Argb8888);
            backBitmap = bitmap;
            if (isRated)
            {

                starPaint.SetStyle(Paint.Style.FillAndStroke);
                starPaint.AntiAlias = true;
                starPaint.Color = FillColor;
                Canvas bitmapCanvas = new Canvas(bitmap);
                // Example: RightRect 15 and BottomRect 30 on a 30 by 30 star fill its left half.
                Rect src = new Rect(0, 0, RightRect, BottomRect);
                bitmapCanvas.DrawRect(src, starPaint);
            }
            Paint maskPaint = new Paint(PaintFlags.AntiAlias);
            // A separate layer lets DstIn cut only the rated rectangle to the star's shape,
            // leaving the unrated fill drawn before it untouched.
            canvas.SaveLayer(0, 0, canvas.Width, canvas.Height, maskPaint, 0);
            maskPaint.SetStyle(Paint.Style.Stroke);
            SetLayerType(LayerType.Hardware, maskPaint);
            canvas.DrawBitmap(bitmap, 0, 0, maskPaint);
            // DstIn keeps the layer's pixels only where the star mask is opaque.
            maskPaint.SetXfermode(new PorterDuffXfermode(PorterDuff.Mode.DstIn));
            canvas.DrawBitmap(starBitmap, 0, 0, maskPaint);
            maskPaint.SetXfermode(null);
            Paint strokePaint = new Paint();
            strokePaint.Color = StrokeColor;
            strokePaint.StrokeWidth = StrokeWidth;
            strokePaint.SetStyle(Paint.Style.Stroke);
            strokePaint.AntiAlias = true;
            // A stroke width of zero or less skips the outline.
            if (StrokeWidth > 0)
                canvas.DrawPath(path, strokePaint);
            // Closes the layer saved above, so the canvas's save stack is as it was.
            canvas.Restore();
        }

        /// <summary>
        /// Rebuilds the path and the mask without calling Invalidate, so a property change shows on
        /// the view's next draw.
        /// </summary>
        void Refresh()
        {
            BuildStar();
        }
    }
}
