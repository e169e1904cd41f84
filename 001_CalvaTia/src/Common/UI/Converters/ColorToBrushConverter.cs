/*
 * Turns a model Color into a WPF brush. A TransparentColor becomes a red diagonal stroke in a
 * DrawingBrush, and any other colour becomes a fully opaque SolidColorBrush built from its R, G
 * and B. A null or non-Color value is replaced by a fixed default Color before conversion.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

using MelmeTor;
using MelmeTor.Patterns;

using EvvotixModels = CalvaTia.Common.Models;


namespace CalvaTia.Common.UI.Converters
{
    [ValueConversion(typeof(EvvotixModels.Color), typeof(Brush))]
    public class ColorToBrushConverter : Singleton<ColorToBrushConverter>, IValueConverter
    {
        public ColorToBrushConverter() { }


        #region IValueConverter Members


        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return _Convert(value as EvvotixModels.Color ?? new EvvotixModels.Color(0xFF848484));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }


        #endregion  // IValueConverter Members



        #region Private Methods


        private Brush _Convert(EvvotixModels.Color color)
        {
            Brush brush = null;

            // TransparentColor is tested first and gets a strike-through instead of a colour.
            // Every other colour gets alpha 255, and only its R, G and B are read.
            if (color is EvvotixModels.TransparentColor)
            {
                LineGeometry lg = new LineGeometry();
                // The line runs from bottom-left to top-right of a 15 by 15 box. DrawingBrush
                // stretches its drawing to fill the target by default, so the stroke spans the
                // whole area.
                lg.StartPoint = new System.Windows.Point { X = 0, Y = 15 };
                lg.EndPoint = new System.Windows.Point { X = 15, Y = 0 };

                brush = new DrawingBrush(new GeometryDrawing() { Brush = Brushes.Red, Pen = new Pen(Brushes.Red, 2d), Geometry = lg });
            }
            else
                brush = new SolidColorBrush(new System.Windows.Media.Color()
                {
                    A = byte.MaxValue,
                    R = (byte)color.R,
                    G = (byte)color.G,
                    B = (byte)color.B
                });

            return brush;
        }


        #endregion  // Private Methods
    }
}
