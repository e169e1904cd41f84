/*
 * Shows an element only when a bound sequence holds more items than the integer given as
 * ConverterParameter. A value that is not an IEnumerable, null included, leaves it visible.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Windows.Data;
using System.Windows;

using MelmeTor.Patterns;
using MelmeTor.Extensions;


namespace CalvaTia.Common.UI.Converters
{
    public class ItemsCountGreaterThanToVisibilityConverter : Singleton<ItemsCountGreaterThanToVisibilityConverter>, IValueConverter
    {
        public ItemsCountGreaterThanToVisibilityConverter() { }


        #region IValueConverter Members


        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool visible = true;

            // Convert.ToInt32 accepts the parameter as a string such as "2" and turns null into 0.
            // With "2", three items give Visible and two give Collapsed. A string value is itself
            // an IEnumerable, so it takes this path too.
            if (value is IEnumerable)
                visible = (value as IEnumerable).Count() > System.Convert.ToInt32(parameter);

            return visible ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }


        #endregion  // IValueConverter Members
    }
}
