/*
 * Scales a float between typographic points and WPF device-independent pixels for data binding. It
 * multiplies by 96/72 one way and divides by it the other.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace MelmeTor.UI.Converter
{
    /// <summary>
    /// Converts a length in points (1/72 inch) to device-independent pixels (1/96 inch) and back.
    /// </summary>
    [ValueConversion(typeof(float), typeof(float))]
    public class PointToPixelConverter : IValueConverter
    {
        /// <summary>
        /// 96/72 is about 1.333, so 12 points give 16 pixels and ConvertBack turns 16 back into 12.
        /// </summary>
        private const float PixelsPerPoint = 96f / 72f;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return System.Convert.ToSingle(value, CultureInfo.InvariantCulture) * PixelsPerPoint;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return System.Convert.ToSingle(value, CultureInfo.InvariantCulture) / PixelsPerPoint;
        }
    }
}
