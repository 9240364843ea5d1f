/*
 * Binds GenerationMode to a boolean, with true meaning Debug, and converts back. The parameter
 * "Invert" flips the mapping in both directions: for example, Release with "Invert" converts to
 * true, and true converts back to Release.
 */
using System;
using System.Windows.Data;
using Titanium.RIAGenerator.Generator;

namespace Titanium.RIAGenerator.Converters
{
    public class GeneratedModeConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool isDebug = (GenerationMode)value == GenerationMode.Debug;
            string param = parameter as string;
            if (param != null && param == "Invert") return !isDebug;
            return isDebug;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string param = parameter as string;
            if (param != null && param == "Invert")
                value = !(bool)value;
            // Any bool maps to one of the two modes, so false becomes Release.
            return (bool) value ? GenerationMode.Debug : GenerationMode.Release;
        }
    }
}
