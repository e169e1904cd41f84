/*
 * Formats a fraction as a whole-number percentage string, so that 0.256 becomes "26 %".
 * ConvertBack does not parse the text and always returns an empty string.
 */
using System;
using System.Windows.Data;
namespace MelmeTor.UI.Converter
{
    [ValueConversion(typeof(double), typeof(string))]
    public class DoubleToPercentStringConverter :
        IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var text = string.Empty;
            if (value != null && value is double)
            {
                // Math.Round uses banker's rounding by default, so 0.125 gives 12.5, which rounds
                // to "12 %". ToString uses the current culture.
                text = System.Math.Round((double)value * 100).ToString() + " %";
            }
            return text;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return string.Empty;
        }
    }
}
