/*
 * Negates a bool in both directions, so a two-way binding stays consistent: a source of true
 * displays as false, and false written back stores true.
 */
using System;
using System.Windows.Data;

namespace Titanium.RIAGenerator.Converters
{
    public class BooleanToInverseBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return !(bool)value;
        }
    }
}
