using System;
using System.Globalization;
using System.Text;
using Xamarin.Forms;
using Zalvadex.Mobile.Utils.Extensions;

namespace Zalvadex.Mobile.Control.Converter
{
    /// <summary>
    /// Shows a number as "+375 (29) 123-45-67", also while it is typed; the typed text goes back as it is
    /// (the fields trim it to digits where they need them).
    /// </summary>
    public class StringToPhoneConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConvertToPhone(value as string);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        public static string ConvertToPhone(string phone)
        {
            var digits = phone.TrimNonNumber();
            var result = new StringBuilder();
            for (var i = 0; i < digits.Length; i++)
            {
                result.Append(i == 0 ? "+" : i == 3 ? " (" : i == 5 ? ") " : i == 8 || i == 10 ? "-" : "");
                result.Append(digits[i]);
            }
            return result.ToString();
        }
    }
}
