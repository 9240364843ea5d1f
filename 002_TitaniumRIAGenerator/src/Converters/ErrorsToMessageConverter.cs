/*
 * Turns a control's validation error collection into one string for display. Each non-null error
 * content is written on its own line, including a trailing newline. Any value that is not such a
 * collection gives an empty string. Only one-way conversion is supported.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using System.Windows.Data;

namespace Titanium.RIAGenerator.Converters
{
    public class ErrorsToMessageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            StringBuilder errorMessages = new StringBuilder();

            var errors = value as ReadOnlyCollection<ValidationError>;
            if (errors != null)
            {
                foreach (var error in errors.Where(e => e.ErrorContent != null))
                {
                    errorMessages.AppendLine(error.ErrorContent.ToString());
                }
            }
            return errorMessages.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
