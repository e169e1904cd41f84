/*
 * Maps an integer to an alphabet letter and back, using the preferences registry's converter
 * interface rather than the WPF one. The letter is uppercase unless the parameter is a boxed true.
 */
using System;
using IValueConverter = MelmeTor.Application.Preferences.PreferencesRegistry.IValueConverter;
namespace MelmeTor.UI.Converter
{
    public class IntToAbcCharConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object lowerCase, System.Globalization.CultureInfo culture)
        {
            var index = (int)value;
            // Wraps every 26 values so the result falls in 1..26, with each multiple of 26 mapping
            // to 26. Example: 27 gives 1 and 26 gives 26.
            index = index % 26 == 0 ? 26 : index % 26;
            // Adding 64 or 96 lands on 'A'..'Z' or 'a'..'z', so 1 gives 'A' or 'a' and 26 gives
            // 'Z' or 'z'.
            return (char)(Utils.IsA<bool>(lowerCase) && (bool)lowerCase ? 96 + index : 64 + index);
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var letter = (char)value;
            // Any char above 96 is treated as lowercase. Example: 'c' (99) gives 26 - (122 - 99) =
            // 3, and 'C' (67) gives 26 - (90 - 67) = 3.
            return letter > 96 ? 26 - (122 - letter) : 26 - (90 - letter);
        }
    }
}
