/*
 * Chooses between two settable colors from a boolean source, in the same way as the brush
 * converter but returning a Color struct. ConvertBack throws, so only one-way bindings are
 * supported.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;
namespace MelmeTor.UI.Converter
{
    [ValueConversion(typeof(bool), typeof(Color))]
    public class BooleanToColorConverter :
        IValueConverter
    {
        private Color colorTrue;
        private Color colorFalse;
        public Color ColorTrue
        {
            get
            {
                return colorTrue;
            }
            set
            {
                colorTrue = value;
            }
        }
        public Color ColorFalse
        {
            get
            {
                return colorFalse;
            }
            set
            {
                colorFalse = value;
            }
        }
        /// <summary>
        /// A null, a false or a non-bool value returns ColorFalse. Because Color is a struct, an
        /// unset property returns default(Color) rather than null.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var color = ColorFalse;
            if (value is bool && (bool)value)
            {
                color = ColorTrue;
            }
            return color;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
