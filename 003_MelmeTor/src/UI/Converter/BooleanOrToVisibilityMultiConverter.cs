/*
 * Multi-binding converter that ORs the bound values and maps the result to Visible or Collapsed.
 * Only a boxed true counts, so nulls and non-bools are ignored, and an empty array yields
 * Collapsed.
 */
using System;
using System.Windows;
using System.Windows.Data;
using MelmeTor.Patterns;
namespace MelmeTor.UI.Converter
{
    public class BooleanOrToVisibilityMultiConverter :
        Singleton<BooleanOrToVisibilityMultiConverter>,
        IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Starts at false, so a single true among any number of other values is enough to show
            // the element.
            var result = false;
            foreach (var value in values)
            {
                result |= value is bool && (bool)value;
            }
            return result ? Visibility.Visible : Visibility.Collapsed;
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
