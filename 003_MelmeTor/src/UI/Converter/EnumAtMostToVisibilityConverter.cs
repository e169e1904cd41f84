/*
 * Shows an element only when a bound collection has no more than a maximum number of items. The
 * maximum is taken from an int or string parameter and is 0 by default.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Data;
using MelmeTor.Extensions;
using MelmeTor.Math;
namespace MelmeTor.UI.Converter
{
    [ValueConversion(typeof(IEnumerable), typeof(Visibility))]
    public class EnumAtMostToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var items = (IEnumerable)value;
            // With no parameter the limit is 0, so the element is visible only while the
            // collection is empty.
            var maximum = 0;
            if (parameter is int)
            {
                maximum = (int)parameter;
            }
            else if (parameter is string && Utils.IsNotNull(parameter))
            {
                maximum = MathUtils.ParseInt((string)parameter, maximum);
            }
            // Example: two items with the parameter "3" gives Visible, and five items gives
            // Collapsed. A null collection is always Collapsed.
            return items != null && items.Count() <= maximum ? Visibility.Visible : Visibility.Collapsed;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return string.Empty;
        }
    }
}
