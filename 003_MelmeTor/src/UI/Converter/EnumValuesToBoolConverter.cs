/*
 * Returns true when an enum value matches any of the names listed in the converter parameter.
 * Names are separated by commas or semicolons, as in "Idle;Stopped". ConvertBack throws.
 */
using System;
using System.Linq;
using System.Windows.Data;
using MelmeTor.Patterns;
namespace MelmeTor.UI.Converter
{
    [ValueConversion(typeof(Enum), typeof(bool))]
    public class EnumValuesToBoolConverter :
        Singleton<EnumValuesToBoolConverter>,
        IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Both a non-enum value, including null, and a parameter that is not a string throw.
            if (!(value is Enum) || !(parameter is string))
            {
                throw new ArgumentException();
            }
            var enumType = value.GetType();
            // Each name is parsed against the value's own enum type, so an unknown name makes
            // Enum.Parse throw even when an earlier name matched. Any stops after the first match.
            return (parameter as string).Split(',', ';').Select(name => Enum.Parse(enumType, name)).Any(item => value.Equals(item));
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
