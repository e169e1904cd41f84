/*
 * Converts between integers and roman numeral text using one shared table of values and numerals.
 * Convert keeps taking the largest value that still fits; ConvertBack walks the same table in
 * order and takes each numeral while it matches at the current position.
 */
using System;
using System.Globalization;
using System.Text;
using IValueConverter = MelmeTor.Application.Preferences.PreferencesRegistry.IValueConverter;

namespace MelmeTor.UI.Converter
{
    /// <summary>
    /// Writes a number from 1 to 3999 in upper-case roman numerals, e.g. 14 gives "XIV"; other
    /// numbers give the empty text.
    /// </summary>
    public class IntToRomanStringConverter : IValueConverter
    {
        /// <summary>
        /// Parallel arrays, largest value first, that include the subtractive pairs such as 900
        /// (CM) and 4 (IV), so neither direction needs to look ahead.
        /// </summary>
        private static readonly int[] VALUES = { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };
        private static readonly string[] NUMERALS = { "M", "CM", "D", "CD", "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I" };

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed int.
            var number = (int)value;
            var result = new StringBuilder();
            if (number < 1 || number > 3999)
                return string.Empty;
            for (var i = 0; i < VALUES.Length; i++)
            {
                // Example: for 14, X leaves 4, then IV leaves 0, giving "XIV".
                while (number >= VALUES[i])
                {
                    result.Append(NUMERALS[i]);
                    number -= VALUES[i];
                }
            }
            return result.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Lower case is accepted, so "xiv" also reads as 14.
            var text = ((string)value).ToUpperInvariant();
            var number = 0;
            var position = 0;
            for (var i = 0; i < NUMERALS.Length; i++)
            {
                // Each table entry is tried once, in order, and any text left unmatched at the end
                // is ignored, so "XA" gives 10.
                while (string.CompareOrdinal(text, position, NUMERALS[i], 0, NUMERALS[i].Length) == 0 && position < text.Length)
                {
                    number += VALUES[i];
                    position += NUMERALS[i].Length;
                }
            }
            return number;
        }
    }
}
