/*
 * Chains the converters held in the list. An empty group returns the value unchanged.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace Zalvadex.Mobile.Control.Converter
{
    /// <summary>
    /// Runs its converters one after the other (backwards in ConvertBack).
    /// </summary>
    public class ValueConverterGroup : List<IValueConverter>, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // For the list [A, B], Convert gives B(A(value)).
            return this.Aggregate(value, (current, converter) => converter.Convert(current, targetType, parameter, culture));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Enumerable.Reverse yields a reversed sequence without reordering the list in place,
            // as List's own Reverse would. For [A, B] this gives
            // A.ConvertBack(B.ConvertBack(value)).
            return Enumerable.Reverse(this).Aggregate(value, (current, converter) => converter.ConvertBack(current, targetType, parameter, culture));
        }
    }
}
