/*
 * Draws a rounded-rectangle outline for the Forms RoundedCornerFrame, using its CornerRadius and
 * OutlineColor. On Lollipop and later the base frame is drawn first and a 2 px stroke is drawn
 * over it. On older versions a filled rounded rectangle is painted first and the base frame is
 * drawn on top of it.
 */
using System;
using Android.Content;
using Android.Graphics;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;
using Button = Android.Widget.Button;
using FrameRenderer = Xamarin.Forms.Platform.Android.AppCompat.FrameRenderer;

[assembly: ExportRenderer(typeof(Zalvadex.Mobile.Client.View.Controls.RoundedCornerFrame), typeof(Zalvadex.Mobile.Client.Droid.Renderer.RoundedCornerFrameRenderer))]
namespace Zalvadex.Mobile.Client.Droid.Renderer
{
    public class RoundedCornerFrameRenderer : FrameRenderer
    {
        public override void Draw(Canvas canvas)
        {
            if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.Lollipop)
            {
                base.Draw(canvas);
                this.DrawOutline(canvas, canvas.Width, canvas.Height, Element.CornerRadius);
            }
            else
            {
                this.DrawOutline(canvas, canvas.Width, canvas.Height, Element.CornerRadius);
                base.Draw(canvas);
            }
        }

        private void DrawOutline(Canvas canvas, Int32 width, Int32 height, Single cornerRadius)
        {
            using (var paint = new Paint { AntiAlias = true })
            using (var path = new Path())
            using (var direction = Path.Direction.Cw)
            using (var drawingStyle = Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.Lollipop ? Paint.Style.Stroke : Paint.Style.Fill)
            using (var rectangle = new RectF(0, 0, width, height))
            {
                // ToPixels turns the radius from Forms units into device pixels. Using the same
                // value for both axes gives circular corners.
                var radiusX = Xamarin.Forms.Forms.Context.ToPixels(cornerRadius);
                var radiusY = Xamarin.Forms.Forms.Context.ToPixels(cornerRadius);
                path.AddRoundRect(rectangle, radiusX, radiusY, direction);
                // A stroke width applies only in Stroke style; in Fill style it has no effect.
                paint.StrokeWidth = 2;
                paint.SetStyle(drawingStyle);
                paint.Color = Element.OutlineColor.ToAndroid();
                canvas.DrawPath(path, paint);
            }
        }
    }
}
