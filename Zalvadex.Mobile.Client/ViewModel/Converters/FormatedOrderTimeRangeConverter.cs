/*
 * Builds a styled one-line label for an OrderTimeRange as a Xamarin.Forms FormattedString, shaped
 * like "09:00 — 11:00 / ddd, DD MONTH, yyyy", with only the day-and-month span in bold. Any other
 * input gives an empty string, and converting back returns null.
 */
using System;
using System.Globalization;
using Zalvadex.Mobile.Client.Models;
using Xamarin.Forms;

namespace Zalvadex.Mobile.Client.ViewModel.Converters
{
    public class FormatedOrderTimeRangeConverter : IValueConverter
    {
        // Em dash — http://en.wikipedia.org/wiki/Dash#Em_dash
        private const char _emDash = '\u2014';
        /// <summary>
        /// Every span uses this size, so the whole line renders at one height.
        /// </summary>
        private const int _fontSize = 16;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var formattedString = new FormattedString();

            // A null value or a value of any other type gives an empty FormattedString instead of
            // an error, so the bound label shows nothing.
            if (value == null || !(value is OrderTimeRange)) { return formattedString; }

            var orderTimeRange = value as OrderTimeRange;
            formattedString.Spans.Add(new Span { Text = orderTimeRange.StartTime.ToString("HH:mm "), FontSize = _fontSize, FontAttributes = FontAttributes.None });
            // With no end time the dash and second time are skipped, which gives "09:00 / ddd,
            // ...".
            if (orderTimeRange.EndTime.HasValue)
            {
                formattedString.Spans.Add(new Span { Text = String.Format("{0} {1} ", _emDash, orderTimeRange.EndTime.Value.ToString("HH:mm")), FontSize = _fontSize, FontAttributes = FontAttributes.None });
            }
            formattedString.Spans.Add(new Span { Text = String.Format("/ {0}, ", orderTimeRange.StartTime.ToString("ddd")), FontSize = _fontSize, FontAttributes = FontAttributes.None });
            // Day and month names come from the current culture because no format provider is
            // passed. The converter's culture argument is never used.
            formattedString.Spans.Add(new Span { Text = orderTimeRange.StartTime.ToString("dd MMMM").ToUpper(), FontSize = _fontSize, FontAttributes = FontAttributes.Bold });
            formattedString.Spans.Add(new Span { Text = String.Format(", {0}", orderTimeRange.StartTime.ToString("yyyy")), FontSize = _fontSize, FontAttributes = FontAttributes.None });

            return formattedString;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
