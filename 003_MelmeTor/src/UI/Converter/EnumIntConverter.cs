/*
 * Converts between an enum and its integer value, with the enum type supplied as T for
 * ConvertBack. Both methods are virtual so that subclasses can adjust the mapping.
 */
using System;
using System.Globalization;
using System.Windows.Data;
namespace MelmeTor.UI.Converter
{
    [ValueConversion(typeof(Enum), typeof(int))]
    public class EnumIntConverter<T>
        : IValueConverter
    {
        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The unboxing cast throws unless the value is a boxed int or an enum based on int.
            return (int)value;
        }
        public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (T)value;
        }
    }
}
