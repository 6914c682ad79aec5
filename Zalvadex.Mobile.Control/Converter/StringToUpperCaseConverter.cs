/*
 * Upper-cases a value's ToString for display in the current culture and passes null through. On
 * the way back it returns edited text unchanged.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Zalvadex.Mobile.Control.Converter
{
    public class StringToUpperCaseConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value?.ToString().ToUpper();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
