/*
 * Draws a ContentViewRoundedCorners on Android with a background in the element's colour and
 * corner radius, built once when the element attaches.
 */
using Zalvadex.Mobile.Client.View.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Graphics.Drawables;
using Zalvadex.Mobile.Control.View;

[assembly: ExportRenderer(typeof(ContentViewRoundedCorners), typeof(Zalvadex.Mobile.Client.Droid.Renderer.ContentViewRoundedCornersRenderer))]
namespace Zalvadex.Mobile.Client.Droid.Renderer
{
	public class ContentViewRoundedCornersRenderer : VisualElementRenderer<ContentView>
    {
		protected override void OnElementChanged(ElementChangedEventArgs<ContentView> e)
        {
			base.OnElementChanged(e);

            var newView = e.NewElement;

            var drawable = new GradientDrawable();
            drawable.SetColor((int)newView.BackgroundColor.ToAndroid());
            // The cast relies on the ExportRenderer attribute binding this renderer to
            // ContentViewRoundedCorners. GradientDrawable takes the radius in raw pixels, not
            // density-independent units.
            drawable.SetCornerRadius((float)(newView as ContentViewRoundedCorners).CornerRadius);

            Background = drawable;
        }
	}
}
