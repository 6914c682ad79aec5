/*
 * Copies ExtendedLabel's font size, underline and strike-through options onto the native TextView
 * once, when the element attaches; this renderer does not react to later property changes.
 */
using Zalvadex.Mobile.Control.View;
using Zalvadex.Mobile.Client.Droid.Renderer;
using Zalvadex.Mobile.Client.View;
using Zalvadex.Mobile.Client.View.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;

[assembly: ExportRenderer(typeof(ExtendedLabel), typeof(ExtendedLabelRenderer))]
namespace Zalvadex.Mobile.Client.Droid.Renderer
{
    public class ExtendedLabelRenderer : LabelRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);

            var view = (ExtendedLabel)Element;
            var control = Control;

            UpdateUi(view, control);
        }

        private void UpdateUi(ExtendedLabel view, TextView control)
        {
            // A size of zero or less keeps the size the base renderer set. TextView's TextSize is
            // in scaled pixels, so 14 gives 14sp.
            if (view.FontSize > 0)
            {
                control.TextSize = (float)view.FontSize;
            }

            if (view.IsUnderline)
            {
                // Flags are ORed in, so underline and strike-through can both be on; neither is
                // ever cleared here.
                control.PaintFlags = control.PaintFlags | PaintFlags.UnderlineText;
            }

            if (view.IsStrikeThrough)
            {
                control.PaintFlags = control.PaintFlags | PaintFlags.StrikeThruText;
            }
        }
    }
}
