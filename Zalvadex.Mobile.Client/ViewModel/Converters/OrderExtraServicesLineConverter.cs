/*
 * Turns an order's extra services into one bold 13-point line, with one lower-cased span per
 * service, each ending in "; ". Only one-way binding is supported.
 */
using System;
using System.Globalization;
using System.Linq;
using Zalvadex.Mobile.Client.ViewModel.Order;
using Xamarin.Forms;

namespace Zalvadex.Mobile.Client.ViewModel.Converters
{
    public class OrderExtraServicesLineConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var formattedString = new FormattedString();

            if (value == null || !(value is IOrderViewModel))
                return formattedString;

            var model = value as IOrderViewModel;
            if (model.ExtraServicesDictionary != null && model.ExtraServicesDictionary.Any())
            {
                // Services with a zero or negative count are left out, so only extras with a
                // positive count appear.
                foreach (var item in model.ExtraServicesDictionary.Where(x => x.Count > 0))
                {
                    var innerText = string.Format("{0}", item.Description);
                    var measureUnitText = string.Empty;
                    // A null Countable counts as false, so only services marked countable get the
                    // "(count unit)" suffix. For example, Description "Windows", Count 3 and Unit
                    // "pcs" give "windows(3 pcs); ".
                    if (item.Countable != null && item.Countable.Value)
                        measureUnitText = string.Format("({0} {1})", item.Count, item.Unit);
                    formattedString.Spans.Add(new Span { Text = string.Format("{0}{1}; ", innerText.ToLower(), measureUnitText.ToLower()), FontSize = 13, FontAttributes = FontAttributes.Bold });
                }
            }
            return formattedString;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
