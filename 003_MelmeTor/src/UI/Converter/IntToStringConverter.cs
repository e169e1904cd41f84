/*
 * Turns a boxed int into its invariant decimal text and parses such text back, so the value reads
 * the same whatever the user's culture is.
 */
using System;
using System.Globalization;
using IValueConverter = MelmeTor.Application.Preferences.PreferencesRegistry.IValueConverter;

namespace MelmeTor.UI.Converter
{
    /// <summary>
    /// Writes a number in decimal digits, e.g. 3 gives "3".
    /// </summary>
    public class IntToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((int)value).ToString(CultureInfo.InvariantCulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Text that is not a whole number, such as "3.5", makes int.Parse throw a
            // FormatException.
            return int.Parse((string)value, CultureInfo.InvariantCulture);
        }
    }
}
