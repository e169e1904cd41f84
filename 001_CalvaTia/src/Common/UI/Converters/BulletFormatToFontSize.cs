/*
 * Scales a base font size of 16 by a float multiplier from the binding, so 1.5 gives 24 and a null
 * value gives 16.
 */
using System;
using System.Globalization;
using System.Windows.Data;

using MelmeTor;
using MelmeTor.Patterns;


namespace CalvaTia.Common.UI.Converters
{
    [ValueConversion(typeof(float), typeof(float))]
    public class BulletFormatToFontSize : Singleton<BulletFormatToFontSize>, IValueConverter
    {
        public BulletFormatToFontSize() { }


        #region IValueConverter Members


        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            float fontSize = 16f;

            // The unboxing cast needs exactly a boxed float; a boxed double or int throws
            // InvalidCastException.
            if (value.IsNotNull())
                fontSize *= (float)value;

            return fontSize;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }


        #endregion  // IValueConverter Members
    }
}
