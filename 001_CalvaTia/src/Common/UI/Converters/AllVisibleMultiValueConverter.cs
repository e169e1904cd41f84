/*
 * Multi-binding converter that gives Visible only when every bound value is a Visibility equal to
 * Visible; a value of any other type, or any Hidden or Collapsed, gives Collapsed.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows;

using MelmeTor.Patterns;


namespace CalvaTia.Common.UI.Converters
{
    public class AllVisibleMultiValueConverter : Singleton<AllVisibleMultiValueConverter>, IMultiValueConverter
    {
        public AllVisibleMultiValueConverter() { }


        #region IMultiValueConverter Members


        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The type test runs first, so the cast in the second All never meets a
            // non-Visibility. An empty values array passes both tests and gives Visible.
            if (((values.All(x => (x is Visibility)))) &&
                ((values.All(x => ((Visibility)x == Visibility.Visible)))))
            {
                return Visibility.Visible;
            }

            return Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }


        #endregion  // IMultiValueConverter Members
    }
}
