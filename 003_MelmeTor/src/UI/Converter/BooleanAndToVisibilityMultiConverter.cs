/*
 * Multi-binding converter that ANDs the bound values and maps the result to Visible, or to
 * Collapsed, which frees layout space. A non-bool value counts as false, and an empty array yields
 * Visible.
 */
using System;
using System.Windows;
using System.Windows.Data;
using MelmeTor.Patterns;
namespace MelmeTor.UI.Converter
{
    public class BooleanAndToVisibilityMultiConverter :
        Singleton<BooleanAndToVisibilityMultiConverter>,
        IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Starts at true and clears on the first value that is not a boxed true. The loop
            // still visits every value.
            var result = true;
            foreach (var value in values)
            {
                result &= value is bool && (bool)value;
            }
            return result ? Visibility.Visible : Visibility.Collapsed;
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
