/*
 * Multi-binding converter that returns true only when every bound value is a boxed true. A null or
 * any non-bool value counts as false, and an empty array yields true because All holds vacuously.
 */
using System;
using System.Linq;
using System.Windows.Data;
using MelmeTor.Patterns;
namespace MelmeTor.UI.Converter
{
    public class BooleanAndMultiConverter :
        Singleton<BooleanAndMultiConverter>,
        IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return values.All(value => value is bool && (bool)value);
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
