/*
 * Compares a bound integer with the number in the converter parameter, so radio-button style
 * bindings can check the matching option and write its number back. Parsing treats ints and
 * numeric strings alike, and maps anything else to -1.
 */
using System;
using System.Windows.Data;
namespace MelmeTor.UI.Converter
{
    [ValueConversion(typeof(int), typeof(bool))]
    public class IntToBoolConverter :
            IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Example: a value of 2 with the parameter "2" gives true. A null value with a null
            // parameter also gives true, because both become -1.
            return Parse(value) == Parse(parameter);
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // When checked, returns the parameter's number, so a radio-style binding writes its own id back.
            if (value is bool && (bool)value)
            {
                return Parse(parameter);
            }
            // Binding.DoNothing leaves the source unchanged, so unchecking one option does not
            // overwrite the value written by the option that was checked.
            return Binding.DoNothing;
        }
        private static int Parse(object value)
        {
            if (value is string)
            {
                // int.Parse throws on text that is not a whole number.
                return int.Parse(value.ToString());
            }
            if (value is int)
            {
                return (int)value;
            }
            return -1;
        }
    }
}
