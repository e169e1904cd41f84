/*
 * Shows an element only when a bound collection has at least a minimum number of items. The
 * minimum is 1 by default, or is taken from an int or string parameter.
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
    public class EnumAtLeastToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The cast throws if the value is not an IEnumerable, but a null value passes and
            // later yields Collapsed.
            var items = (IEnumerable)value;
            var minimum = 1;
            if (parameter is int)
            {
                minimum = (int)parameter;
            }
            else if (parameter is string && Utils.IsNotNull(parameter))
            {
                // The current default of 1 is passed to MathUtils.ParseInt along with the
                // parameter text.
                minimum = MathUtils.ParseInt((string)parameter, minimum);
            }
            // Example: three items with the parameter "2" gives 3 >= 2, so Visible. An empty or
            // null collection with no parameter gives Collapsed.
            return items != null && items.Count() >= minimum ? Visibility.Visible : Visibility.Collapsed;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return string.Empty;
        }
    }
}
