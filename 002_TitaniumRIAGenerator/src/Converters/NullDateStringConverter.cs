/*
 * Formats a DateTime for display, with DateTime.MinValue shown as "Never generated". Other dates
 * use DateTime.ToString(), that is, the thread's current culture rather than the culture argument.
 */
using System;
using System.Windows.Data;

namespace Titanium.RIAGenerator.Converters
{
    public class NullDateStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var date = (DateTime)value;
            return date != DateTime.MinValue ? date.ToString() : "Never generated";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
