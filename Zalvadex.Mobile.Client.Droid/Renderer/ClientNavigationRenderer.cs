/*
 * On every layout of a ClientNavigationPage, finds each toolbar ImageButton that still shows the
 * default drawer-arrow icon. It sizes the button to half the toolbar height, gives it a 25-pixel
 * left margin and swaps in a custom icon chosen by the depth of the navigation stack.
 */
using Zalvadex.Mobile.Client;
using Zalvadex.Mobile.Client.View.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;

[assembly: ExportRenderer(typeof(Zalvadex.Mobile.Client.View.ClientNavigationPage), typeof(Zalvadex.Mobile.Client.Droid.Renderer.ClientNavigationRenderer))]
namespace Zalvadex.Mobile.Client.Droid.Renderer
{
    public class ClientNavigationRenderer : NavigationPageRenderer
    {
        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            // Runs after the base layout so the toolbar's children and Height are already
            // measured.
            base.OnLayout(changed, l, t, r, b);

            var actionBar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.action_bar);
            for (int i = 0; i < actionBar.ChildCount; ++i)
            {
                var v = actionBar.GetChildAt(i) as Android.Widget.ImageButton;
                // The as-cast gives null for other children, and ?. skips them. Once its icon is
                // replaced, a button no longer holds a DrawerArrowDrawable, so later layout passes
                // leave it alone while it keeps the custom icon.
                if (v?.Drawable is Android.Support.V7.Graphics.Drawable.DrawerArrowDrawable)
                {
                    // Example: a toolbar 112 pixels high gives a 56 by 56 button.
                    var size = (int)(actionBar.Height * 0.5);
                    v.LayoutParameters.Height = size;
                    v.LayoutParameters.Width = size;
                    ((ViewGroup.MarginLayoutParams)v.LayoutParameters).LeftMargin = 25;
                    // With more than one page on the stack, the back icon is tinted through
                    // SrcAtop; a single page gets ic_return without a tint.
                    if (Element.Navigation.NavigationStack.Count > 1)
                    {
                        var drawable = ContextCompat.GetDrawable(Forms.Context, Resource.Drawable.ic_launcher_back_auth);
                        drawable.SetColorFilter(Xamarin.Forms.Color.FromHex("#54BDF5").ToAndroid(), PorterDuff.Mode.SrcAtop);
                        v.SetImageDrawable(drawable);
                    }
                    else
                    {
                        var drawable = ContextCompat.GetDrawable(Forms.Context, Resource.Drawable.ic_return);
                        v.SetImageDrawable(drawable);
                    }
                    v.SetScaleType(ImageView.ScaleType.FitXy);
                }
            }

        }
    }
}
