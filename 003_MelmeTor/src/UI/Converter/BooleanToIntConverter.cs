using System;
namespace MelmeTor.UI.Converter
{
    /// <summary>
    /// true is 1 and false 0; back, any number other than 0 is true.
    /// </summary>
    public class BooleanToIntConverter : MelmeTor.Application.Preferences.PreferencesRegistry.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return System.Convert.ToBoolean(value, culture) ? 1 : 0;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return System.Convert.ToInt32(value, culture) != 0;
        }
    }
}
