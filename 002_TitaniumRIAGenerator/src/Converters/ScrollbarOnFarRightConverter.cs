/*
 * Multi-value converter that reports whether content extends past the right edge of a scrolling
 * viewport. It takes the horizontal offset, the viewport width and the extent width, in that
 * order.
 */
using System;
using System.Windows.Data;

namespace Titanium.RIAGenerator.Converters
{
    public class ScrollbarOnFarRightConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values == null) return false;
            if (values[0] == null || values[1] == null || values[2] == null) return false;
            if (values[0].Equals(double.NaN) || values[1].Equals(double.NaN) || values[2].Equals(double.NaN)) return false;
            double viewportscrollingOffset = 0;
            double viewportwidth = 0;
            double extentwidth = 0;
            // A value that fails to parse stays 0.
            double.TryParse(values[0].ToString(), out viewportscrollingOffset);
            double.TryParse(values[1].ToString(), out viewportwidth);
            double.TryParse(values[2].ToString(), out extentwidth);
            // Rounding to two decimals stops tiny floating-point differences from counting as
            // overflow. For example, offset 100 plus viewport 300 against extent 500 gives true,
            // while 400.001 against 400 gives false.
            return Math.Round(viewportscrollingOffset + viewportwidth, 2) < Math.Round(extentwidth, 2);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
