/*
 * Shows an element when an enum value matches any name in a comma- or semicolon-separated
 * parameter list, and collapses it otherwise. A non-enum value or a non-string parameter throws
 * ArgumentException, and ConvertBack throws.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using MelmeTor.Patterns;
namespace MelmeTor.UI.Converter
{
    [ValueConversion(typeof(Enum), typeof(Visibility))]
    public class EnumValuesToVisibilityConverter :
        Singleton<EnumValuesToVisibilityConverter>,
        IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is Enum) || !(parameter is string))
            {
                throw new ArgumentException();
            }
            var enumType = value.GetType();
            // Example: a value of Running with the parameter "Running,Paused" gives Visible, while
            // Stopped gives Collapsed. An unknown name in the list makes Enum.Parse throw.
            return (parameter as string).Split(',', ';').Select(name => Enum.Parse(enumType, name)).Any(item => value.Equals(item)) ? Visibility.Visible : Visibility.Collapsed;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
