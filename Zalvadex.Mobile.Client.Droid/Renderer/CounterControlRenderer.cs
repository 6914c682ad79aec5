/*
 * Lets the shared CounterControl adjust itself by Android version. When its renderer attaches,
 * SetLabelFix gets true on API levels below Lollipop and false on Lollipop and later.
 */
using Zalvadex.Mobile.Client.View;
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

[assembly: ExportRenderer(typeof(CounterControl), typeof(Zalvadex.Mobile.Client.Droid.Renderer.CounterControlRenderer))]
namespace Zalvadex.Mobile.Client.Droid.Renderer
{
	public class CounterControlRenderer : VisualElementRenderer<ContentView>
    {
		protected override void OnElementChanged(ElementChangedEventArgs<ContentView> e)
		{
			base.OnElementChanged(e);

            var item = Element as CounterControl;
            item.SetLabelFix(Build.VERSION.SdkInt < BuildVersionCodes.Lollipop);           
		}
	}
}
