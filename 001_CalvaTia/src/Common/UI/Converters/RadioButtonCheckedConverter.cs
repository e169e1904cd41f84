/*
 * Binds a radio button to a shared value. The button is checked when the value equals its
 * ConverterParameter, and checking it writes that parameter back.
 */
using System;
using System.Globalization;
using System.Windows.Data;

using MelmeTor;

namespace CalvaTia.Common.UI.Converters
{
    [ValueConversion(typeof(string), typeof(bool))]
    public class RadioButtonCheckedConverter : System.Windows.DependencyObject, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Utils.AreEqual(value, parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unchecking returns Binding.DoNothing, so the source keeps the value another button
            // has just written.
            if (!value.Equals(true))
                return Binding.DoNothing;

            return parameter;
        }
    }
}
