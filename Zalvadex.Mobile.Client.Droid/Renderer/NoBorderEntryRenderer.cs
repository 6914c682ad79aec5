/*
 * Registered for every Entry, so all text entries on Android have their native background replaced
 * by the element's BackgroundColor. Word suggestions are turned off, and top and bottom padding
 * are dropped while left and right padding stay.
 */
using Zalvadex.Mobile.Client.Droid.Renderer;
using Android.Graphics;
using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Entry), typeof(NoBorderEntryRenderer))]

namespace Zalvadex.Mobile.Client.Droid.Renderer
{
    public class NoBorderEntryRenderer : EntryRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            Control.SetBackgroundColor(e.NewElement.BackgroundColor.ToAndroid());
            Control.InputType |= Android.Text.InputTypes.TextFlagNoSuggestions;
            Control.SetPadding(Control.PaddingLeft, 0, Control.PaddingRight, 0);


        }
    }
}
