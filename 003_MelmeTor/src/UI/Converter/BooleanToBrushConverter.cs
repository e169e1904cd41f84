/*
 * Chooses between two settable brushes from a boolean source, for use as a XAML resource with
 * BrushTrue and BrushFalse set as properties. ConvertBack throws, so the converter only supports
 * one-way bindings.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
namespace MelmeTor.UI.Converter
{
    [ValueConversion(typeof(bool), typeof(Brush))]
    public class BooleanToBrushConverter :
        IValueConverter
    {
        private Brush brushTrue;
        private Brush brushFalse;
        public Brush BrushTrue
        {
            get
            {
                return brushTrue;
            }
            set
            {
                brushTrue = value;
            }
        }
        public Brush BrushFalse
        {
            get
            {
                return brushFalse;
            }
            set
            {
                brushFalse = value;
            }
        }
        /// <summary>
        /// Anything other than a boxed true, including null or a value of another type, gets
        /// BrushFalse. If a brush property was never set, null is returned.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var brush = BrushFalse;
            if (value is bool && (bool)value)
            {
                brush = BrushTrue;
            }
            return brush;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
