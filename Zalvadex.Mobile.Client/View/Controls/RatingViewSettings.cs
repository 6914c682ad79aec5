/*
 * Holds the fill colours, stroke colours and stroke widths for rated and unrated items as bindable
 * properties, so a RatingView's look can be styled or bound through its RatingSettings object.
 * Defaults are fixed hex fills, transparent strokes and stroke widths of 2.
 */
using Xamarin.Forms;

namespace Zalvadex.Mobile.Client.View.Controls
{
    public class RatingViewSettings : Xamarin.Forms.View
    {
        /// <summary>
        /// Defaults are fixed when the property is registered, so every instance that never sets a
        /// value reports the same colour.
        /// </summary>
        public static readonly BindableProperty RatedFillProperty =
            BindableProperty.Create<RatingViewSettings, Color>(settings => settings.RatedFill, Color.FromHex("#55BEF5"));

        public static readonly BindableProperty RatedStrokeProperty =
            BindableProperty.Create<RatingViewSettings, Color>(settings => settings.RatedStroke, Color.Transparent);

        /// <summary>
        /// Stroke width is an int. With the default transparent stroke colour, the width of 2 has
        /// no visible colour until RatedStroke is set.
        /// </summary>
        public static readonly BindableProperty RatedStrokeWidthProperty =
            BindableProperty.Create<RatingViewSettings, int>(settings => settings.RatedStrokeWidth, 2);

        public static readonly BindableProperty UnRatedFillProperty =
            BindableProperty.Create<RatingViewSettings, Color>(settings => settings.UnRatedFill, Color.FromHex("#E5E5E5"));

        public static readonly BindableProperty UnRatedStrokeProperty =
            BindableProperty.Create<RatingViewSettings, Color>(settings => settings.UnRatedStroke, Color.Transparent);

        public static readonly BindableProperty UnRatedStrokeWidthProperty =
            BindableProperty.Create<RatingViewSettings, int>(settings => settings.UnRatedStrokeWidth, 2);

        /// <summary>
        /// Each Color setter compares with object.Equals, which boxes both Color structs and
        /// compares them by value. Assigning an equal colour therefore returns early without
        /// storing it or raising a change notification.
        /// </summary>
        public Color RatedFill
        {
            get { return (Color) GetValue(RatedFillProperty); }
            set
            {
                if (object.Equals(RatedFill, value))
                    return;

                SetValue(RatedFillProperty, value);
                OnPropertyChanged();
            }
        }

        public Color RatedStroke
        {
            get { return (Color) GetValue(RatedStrokeProperty); }
            set
            {
                if (object.Equals(RatedStroke, value))
                    return;

                SetValue(RatedStrokeProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Width setters compare ints directly and otherwise follow the same store-then-notify
        /// order as the colour setters.
        /// </summary>
        public int RatedStrokeWidth
        {
            get { return (int) GetValue(RatedStrokeWidthProperty); }
            set
            {
                if (RatedStrokeWidth == value)
                    return;

                SetValue(RatedStrokeWidthProperty, value);
                OnPropertyChanged();
            }
        }

        public Color UnRatedFill
        {
            get { return (Color) GetValue(UnRatedFillProperty); }
            set
            {
                if (object.Equals(UnRatedFill, value))
                    return;

                SetValue(UnRatedFillProperty, value);
                OnPropertyChanged();
            }
        }

        public Color UnRatedStroke
        {
            get { return (Color) GetValue(UnRatedStrokeProperty); }
            set
            {
                if (object.Equals(UnRatedStroke, value))
                    return;

                SetValue(UnRatedStrokeProperty, value);
                OnPropertyChanged();
            }
        }

        public int UnRatedStrokeWidth
        {
            get { return (int) GetValue(UnRatedStrokeWidthProperty); }
            set
            {
                if (UnRatedStrokeWidth == value)
                    return;

                SetValue(UnRatedStrokeWidthProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// A public parameterless constructor is what RatingView's default value calls, and what
        /// XAML needs to create the object from markup.
        /// </summary>
        public RatingViewSettings()
        {
        }

        private static void OnRatedFillPropertyChanged(BindableObject bindable, Color oldValue, Color newValue)
        {
            (bindable as RatingViewSettings).OnPropertyChanged(RatedFillProperty.PropertyName);
        }

        private static void OnRatedStrokePropertyChanged(BindableObject bindable, Color oldValue, Color newValue)
        {
            (bindable as RatingViewSettings).OnPropertyChanged(RatedStrokeProperty.PropertyName);
        }

        private static void OnRatedStrokeWidthPropertyChanged(BindableObject bindable, int oldValue, int newValue)
        {
            (bindable as RatingViewSettings).OnPropertyChanged(RatedStrokeWidthProperty.PropertyName);
        }

        private static void OnUnRatedFillPropertyChanged(BindableObject bindable, Color oldValue, Color newValue)
        {
            (bindable as RatingViewSettings).OnPropertyChanged(UnRatedFillProperty.PropertyName);
        }

        private static void OnUnRatedStrokePropertyChanged(BindableObject bindable, Color oldValue, Color newValue)
        {
            (bindable as RatingViewSettings).OnPropertyChanged(UnRatedStrokeProperty.PropertyName);
        }

        private static void OnUnRatedStrokeWidthPropertyChanged(BindableObject bindable, int oldValue, int newValue)
        {
            (bindable as RatingViewSettings).OnPropertyChanged(UnRatedStrokeWidthProperty.PropertyName);
        }
    }
}
