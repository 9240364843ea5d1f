/*
 * Converts a bool binding value into a WPF Visibility, for one-way bindings only.
 */
namespace Titanium.RIAGenerator.Converters
{
    #region Usings

    using System;
    using System.Windows;
    using System.Windows.Data;

    #endregion

    public class BooleanToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The cast throws on null or a non-bool value; false gives Hidden, which keeps the
            // element's layout space, unlike Collapsed.
            return (bool)value ? Visibility.Visible : Visibility.Hidden; 
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Binding back to the source is not supported.
            throw new NotImplementedException();
        }
    }

}
