/*
 * Describes an order's main service as "flat cleaning N rooms, M baths" in three plain 13-point
 * spans. The wording comes from AppResources and is lower-cased invariantly. Only one-way binding
 * is supported.
 */
using System;
using System.Globalization;
using Zalvadex.Mobile.Client.ViewModel.Order;
using Zalvadex.Mobile.Control.Resx;
using Xamarin.Forms;

namespace Zalvadex.Mobile.Client.ViewModel.Converters
{
    public class OrderMainServicesLineConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var formattedString = new FormattedString();

            if (value == null || !(value is IOrderViewModel))
                return formattedString;

            var model = value as IOrderViewModel;
            formattedString.Spans.Add(new Span{ Text = string.Format("{0} ", AppResources.FlatCleaning.ToLowerInvariant()), FontSize = 13, FontAttributes = FontAttributes.None });
            // The singular resource is used only for a count of exactly one; zero and any count
            // above one take the plural. So RoomsCount 2 and BathsCount 1 give "2 <rooms plural>,
            // 1 <bath singular>".
            formattedString.Spans.Add(new Span { Text = string.Format("{0} {1}, ", model.MainService.RoomsCount, (model.MainService.RoomsCount == 1 ? AppResources.RoomsSingleGenitive : AppResources.RoomsPluralGenitive).ToLowerInvariant()), FontSize = 13, FontAttributes = FontAttributes.None });
            // This is the last span, so it has no trailing separator.
            formattedString.Spans.Add(new Span { Text = string.Format("{0} {1}", model.MainService.BathsCount, (model.MainService.BathsCount == 1 ? AppResources.BathsSingleGenitive : AppResources.BathsPluralGenitive).ToLowerInvariant()), FontSize = 13, FontAttributes = FontAttributes.None });

            return formattedString;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
