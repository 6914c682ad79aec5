/*
 * Renders an order view model's address as one 13-point FormattedString span, using the text from
 * AddressInfo.ToShowableString. Only one-way binding is supported.
 */
using System;
using System.Globalization;
using Zalvadex.Mobile.Client.ViewModel.Order;
using Xamarin.Forms;

namespace Zalvadex.Mobile.Client.ViewModel.Converters
{
    public class OrderAddressLineConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = new FormattedString();

            // Anything that is not an IOrderViewModel gives an empty string.
            if (value == null || !(value is IOrderViewModel))
            {
                return text;
            }

            var model = value as IOrderViewModel;
            // When no address is set, the returned string has no spans, so the label stays blank.
            if (model.UserAddress != null)
            {
                var address = model.UserAddress;
                text.Spans.Add(new Span { Text = string.Format("{0}", ((Contract.Dto.AddressInfo)address).ToShowableString()), FontSize = 13, FontAttributes = FontAttributes.None});
            }
            return text;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
