/*
 * Formats the selected time slot of an order view model as "HH:mm - HH:mm / DAY, DD MONTH, yyyy"
 * in 13-point spans, with the date part in bold. Without a selected slot the string stays empty,
 * and converting back is not supported.
 */
using System;
using System.Globalization;
using Zalvadex.Mobile.Client.ViewModel.Order;
using Xamarin.Forms;

namespace Zalvadex.Mobile.Client.ViewModel.Converters
{
    public class OrderTimeLineConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = new FormattedString();

            if (value == null || !(value is IOrderViewModel))
                return text;

            var model = value as IOrderViewModel;

            if (model.TimeSlots.SelectedTimeSlot != null)
            {
                var start = model.TimeSlots.SelectedTimeSlot.Time;
                // The time is converted to local time first, so the start, end and date all use
                // the same local value.
                var startLocal = start.ToLocalTime();

                // The end is the start plus TotalTime in hours. For example, a start of 09:00 with
                // TotalTime 2.5 gives "09:00 - 11:30".
                text.Spans.Add(new Span { Text = string.Format("{0:HH:mm} - {1:HH:mm} / {2}, ", startLocal, startLocal.AddHours((double)model.TotalTime), startLocal.ToString("ddd").ToUpper()), FontSize = 13, FontAttributes = FontAttributes.None });
                text.Spans.Add(new Span { Text = string.Format("{0}, ", startLocal.ToString("dd MMMM").ToUpper()), FontSize = 13, FontAttributes = FontAttributes.Bold});
                text.Spans.Add(new Span { Text = string.Format("{0}", startLocal.ToString("yyyy").ToUpper()), FontSize = 13, FontAttributes = FontAttributes.None});
            }

            return text;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
