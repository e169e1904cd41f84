/*
 * Turns a double into a pixel GridLength, optionally adjusting it first by a small arithmetic
 * expression passed as the converter parameter. The parameter holds one operator character
 * followed by a number, such as "*0.5" or "-20". The four allowed operators come from the
 * Operations enum, whose values are the operator characters themselves.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using MelmeTor.Extensions;
using MelmeTor.Math;
using MelmeTor.Patterns;
namespace MelmeTor.UI.Converter
{
    [ValueConversion(typeof(double), typeof(GridLength))]
    public class DoubleToGridLengthConverter :
        Singleton<DoubleToGridLengthConverter>,
        IValueConverter
    {
        /// <summary>
        /// Each member's value is the character code of its operator symbol, so a char from the
        /// parameter can be cast straight to this enum.
        /// </summary>
        public enum Operations
        {
            Plus = '+',
            Minus = '-',
            Multiply = '*',
            Divide = '/',
        }
        /// <summary>
        /// Lists the operator characters, built from the enum values through EnumExtensions.Values,
        /// for use with IndexOfAny.
        /// </summary>
        public static readonly char[] OPERATIONS = EnumExtensions.Values<Operations>().Select(operation => (char)operation).ToArray();
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed double. Any other type makes the unboxing cast throw.
            var length = (double)value;
            var expression = parameter as string;
            if (!string.IsNullOrEmpty(expression))
            {
                // The operator is found by searching the string, but the operand is read from
                // index 1 onward, so the operator has to be the first character. Example: a value
                // of 200 with "*0.5" gives the operand 0.5 and a result of 100 pixels; with "+10"
                // it gives 210.
                var operation = expression[expression.IndexOfAny(OPERATIONS)];
                var operand = MathUtils.ParseFloatUS(expression.Substring(1));
                switch (((Operations)operation))
                {
                    case Operations.Plus: length = length + operand; break;
                    case Operations.Minus: length = length - operand; break;
                    case Operations.Multiply: length = length * operand; break;
                    case Operations.Divide: length = length / operand; break;
                }
            }
            // With no parameter, the length passes through unchanged as pixels.
            return new GridLength(length, GridUnitType.Pixel);
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
