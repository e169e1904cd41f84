/*
 * Hides an element when an enum value matches any name in a comma- or semicolon-separated
 * parameter list, and shows it otherwise. This is the reverse of EnumValuesToVisibilityConverter
 * and uses the same parsing and exceptions.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using MelmeTor.Patterns;
namespace MelmeTor.UI.Converter
{
    [ValueConversion(typeof(Enum), typeof(Visibility))]
    public class EnumValuesToVisibilityConverterInverse :
        Singleton<EnumValuesToVisibilityConverterInverse>,
        IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is Enum) || !(parameter is string))
            {
                throw new ArgumentException();
            }
            var enumType = value.GetType();
            // A match gives Collapsed and no match gives Visible. Example: Running with
            // "Running,Paused" collapses the element, and Stopped shows it.
            return (parameter as string).Split(',', ';').Select(name => Enum.Parse(enumType, name)).Any(item => value.Equals(item)) ? Visibility.Collapsed : Visibility.Visible;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
