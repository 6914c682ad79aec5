/*
 * Forwards a single changed property from the Forms RatingView to the native Views.RatingView. The
 * renderer or caller passes the property name. Each case reads one value from the Forms view,
 * converts it, and assigns it to a native setter. Most native setters rebuild or redraw the items
 * themselves, so this class keeps no state.
 */
using Xamarin.Forms.Platform.Android;
using Zalvadex.Mobile.Client.Droid.Helpers;
using Zalvadex.Mobile.Client.View.Controls;

namespace Zalvadex.Mobile.Client.Droid.Mappings
{
    /// <summary>
    /// Copies one property of the Forms RatingView, by name, to the native Views.RatingView (sizes
    /// to pixels, colours to Android colours). Other names are ignored.
    /// </summary>
    public class RatingViewMapping
    {
        public void OnRatingPropertiesChanged(string propertyName, RatingView formsRatingView, Views.RatingView nativeRatingView)
        {
            switch (propertyName)
            {
                case nameof(RatingView.ItemCount):
                    nativeRatingView.ItemCount = formsRatingView.ItemCount;
                    break;
                case nameof(RatingView.ItemSize):
                    // ItemSize and ItemSpacing are set in Forms units, and the native view
                    // measures them in pixels. Each assignment rebuilds every star.
                    nativeRatingView.ItemSize = FormsUnits.ToAndroid(formsRatingView.ItemSize);
                    break;
                case nameof(RatingView.ItemSpacing):
                    nativeRatingView.ItemSpacing = FormsUnits.ToAndroid(formsRatingView.ItemSpacing);
                    break;
                case nameof(RatingView.Precision):
                    // This is a numeric cast, so the Forms and native Precision enums have to keep
                    // matching member values.
                    nativeRatingView.Precision = (Views.Precision)formsRatingView.Precision;
                    break;
                case nameof(RatingView.ReadOnly):
                    nativeRatingView.ReadOnly = formsRatingView.ReadOnly;
                    break;
                case nameof(RatingView.RatingSettings):
                    var settings = formsRatingView.RatingSettings;
                    // The whole settings object is replaced, so the native setter rebuilds all
                    // items once rather than once per colour. Stroke widths are copied without
                    // unit conversion.
                    nativeRatingView.RatingViewSettings = new Views.RatingViewSettings
                    {
                        RatedFill = settings.RatedFill.ToAndroid(),
                        RatedStroke = settings.RatedStroke.ToAndroid(),
                        RatedStrokeWidth = settings.RatedStrokeWidth,
                        UnRatedFill = settings.UnRatedFill.ToAndroid(),
                        UnRatedStroke = settings.UnRatedStroke.ToAndroid(),
                        UnRatedStrokeWidth = settings.UnRatedStrokeWidth
                    };
                    break;
                case nameof(RatingView.Value):
                    // The native setter rounds by its current Precision. If Precision changes
                    // later, the stored value is not rounded again.
                    nativeRatingView.Value = formsRatingView.Value;
                    break;
            }
        }
    }
}
