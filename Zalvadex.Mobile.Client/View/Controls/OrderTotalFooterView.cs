/*
 * Shows an order's total price and duration as two labels in a horizontal strip. Constructing the
 * view, or changing either bindable decimal, runs Update, which rewrites both label texts from the
 * current values.
 */
using Xamarin.Forms;
using Zalvadex.Mobile.Control.Resx;

namespace Zalvadex.Mobile.Client.View.Controls
{
    /// <summary>
    /// The order's price and duration in hours.
    /// </summary>
    public class OrderTotalFooterView : ContentView
    {
        public static readonly BindableProperty PriceProperty =
            BindableProperty.Create(nameof(Price), typeof(decimal), typeof(OrderTotalFooterView), 0m,
                propertyChanged: (bindable, oldValue, newValue) => ((OrderTotalFooterView)bindable).Update());

        public static readonly BindableProperty DurationProperty =
            BindableProperty.Create(nameof(Duration), typeof(decimal), typeof(OrderTotalFooterView), 0m,
                propertyChanged: (bindable, oldValue, newValue) => ((OrderTotalFooterView)bindable).Update());

        private readonly Label _price = new Label { FontSize = 18, TextColor = Color.White, HorizontalOptions = LayoutOptions.StartAndExpand, VerticalTextAlignment = TextAlignment.Center };
        private readonly Label _duration = new Label { FontSize = 18, TextColor = Color.White, VerticalTextAlignment = TextAlignment.Center };

        public decimal Price
        {
            get { return (decimal)GetValue(PriceProperty); }
            set { SetValue(PriceProperty, value); }
        }

        public decimal Duration
        {
            get { return (decimal)GetValue(DurationProperty); }
            set { SetValue(DurationProperty, value); }
        }

        public OrderTotalFooterView()
        {
            // A dynamic resource, so the strip follows any runtime change of the "backgroundColor"
            // entry.
            SetDynamicResource(BackgroundColorProperty, "backgroundColor");
            Padding = new Thickness(20, 5, 20, 5);
            Content = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { _price, _duration } };
            // The labels already exist from their field initializers. Without this call they would
            // stay empty until a value first changes.
            Update();
        }

        private void Update()
        {
            // Price keeps two decimals, so 12.5 gives "12.50". Duration keeps at most one, so 3
            // gives "3", and 4.5 gives "4.5" with the singular label.
            _price.Text = string.Format("{0:0.00} {1}", Price, AppResources.Currency);
            // The hour label rule of the extras page: 5 or more hours take the plural.
            _duration.Text = string.Format("{0:0.#} {1}", Duration, Duration >= 5 ? AppResources.HourLabelPlural : AppResources.HourLabelSingle);
        }
    }
}
