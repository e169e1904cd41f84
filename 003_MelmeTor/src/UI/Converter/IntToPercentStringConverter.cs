/*
 * Formats an integer percentage as text, showing "?" for the value -1. For example, 42 gives "42
 * %" and -1 gives "? %". ConvertBack always returns an empty string.
 */
using System;
using System.Windows.Data;
namespace MelmeTor.UI.Converter
{
    [ValueConversion(typeof(int), typeof(string))]
    public class IntToPercentStringConverter :
        IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var text = string.Empty;
            // Null or any non-int value, such as a double, produces an empty string.
            if (value != null && value is int)
            {
                var percent = (int)value;
                text = (percent != -1 ? percent.ToString() : "?") + " %";
            }
            return text;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return string.Empty;
        }
    }
}
