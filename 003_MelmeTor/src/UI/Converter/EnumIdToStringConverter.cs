/*
 * Converts between an integer and the name of an enum member, with the enum's Type passed as the
 * converter parameter. Convert rejects integers that Enum.IsDefined does not accept for that type.
 * ConvertBack parses a member name and returns its integer.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using MelmeTor.Patterns;
namespace MelmeTor.UI.Converter
{
    [ValueConversion(typeof(Enum), typeof(string))]
    public class EnumIdToStringConverter :
        Singleton<EnumIdToStringConverter>,
        IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Both checks run before the null check on value, so a missing or non-Type parameter
            // throws even when the value is null.
            ThrowUtils.ThrowIfArgNull(parameter, "parameter");
            ThrowUtils.ThrowIfNotOfType<Type>(parameter, "parameter");
            var enumType = parameter as Type;
            if (value == null)
            {
                return string.Empty;
            }
            ThrowUtils.ThrowIfFalse<ArgumentOutOfRangeException>(Enum.IsDefined(enumType, value), "Enum {0} does not define this value.", enumType.Name);
            // The integer is used as a position in the array from Enum.GetValues, and the member
            // at that position is named. Example: for members A=0, B=1 and C=2, a value of 1
            // selects B and returns "B".
            return Enum.GetName(enumType, Enum.GetValues(enumType).GetValue((int)value));
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ThrowUtils.ThrowIfArgNull(parameter, "parameter");
            ThrowUtils.ThrowIfNotOfType<Type>(parameter, "parameter");
            var enumType = parameter as Type;
            ThrowUtils.ThrowIfNotOfType<string>(value, "value");
            // Enum.Parse throws for a name that the enum does not define. The parsed member is
            // unboxed to int.
            return (int)Enum.Parse(enumType, value as string);
        }
    }
}
