/*
 * A one-way converter that turns a RepeateEvery value into its localized label from AppResources.
 * Any other input gives null, and converting back throws.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Zalvadex.Mobile.Contract;
using Zalvadex.Mobile.Control.Resx;

namespace Zalvadex.Mobile.Client.View.Controls
{
    /// <summary>
    /// The recurrence as the text of its period button.
    /// </summary>
    public class OrderRepeateEveryToTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null, or any value that is not a RepeateEvery, falls through to the default case and
            // returns null.
            switch (value as RepeateEvery?)
            {
                case RepeateEvery.Once: return AppResources.RepeateOnce;
                case RepeateEvery.EveryWeek: return AppResources.RepeateEveryWeek;
                case RepeateEvery.Every2Weeks: return AppResources.RepeateEvery2Weeks;
                case RepeateEvery.EveryMonth: return AppResources.RepeateEveryMonth;
                default: return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way bindings can use this converter.
            throw new NotSupportedException();
        }
    }
}
