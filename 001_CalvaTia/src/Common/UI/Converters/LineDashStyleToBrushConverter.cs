/*
 * Picks a brush for a line dash style: Convert reads the Office dash value from a LineDashStyle
 * model and returns one of eight brushes supplied through settable properties. Several Office
 * styles share a brush, so each system style draws like its nearest named pattern. Any input with
 * no match gets a transparent brush.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using Graphics = System.Drawing;

using CalvaTia.Common.Models;


namespace CalvaTia.Common.UI.Converters
{
    // Really only good to be used to translate the LineDashStyle to the proper Brushes, as it stores them.

    public class LineDashStyleToBrushConverter : IValueConverter
    {
        public LineDashStyleToBrushConverter() { }

        
        #region Public Properties


        /// <summary>
        /// All eight brushes are auto-properties with no default, so a style whose brush was never
        /// assigned converts to null rather than Transparent.
        /// </summary>
        public Brush Solid
        {
            get;
            set;
        }

        public Brush RoundDot
        {
            get;
            set;
        }

        public Brush SquareDot
        {
            get;
            set;
        }

        public Brush Dash
        {
            get;
            set;
        }

        public Brush DashDot
        {
            get;
            set;
        }

        public Brush LongDash
        {
            get;
            set;
        }

        public Brush LongDashDot
        {
            get;
            set;
        }

        public Brush LongDashDotDot
        {
            get;
            set;
        }


        #endregion  // Public Properties



        #region IValueConverter Members


        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null and values of other types fail this test and fall through to Transparent.
            if (value is LineDashStyle)
            {
                switch ((value as LineDashStyle).Value)
                {
                    case Microsoft.Office.Core.MsoLineDashStyle.msoLineSolid:
                        return Solid;

                    // The system dash style shares the square-dot brush.
                    case Microsoft.Office.Core.MsoLineDashStyle.msoLineSquareDot:
                    case Microsoft.Office.Core.MsoLineDashStyle.msoLineSysDash:
                        return SquareDot;

                    // The system dot style shares the round-dot brush.
                    case Microsoft.Office.Core.MsoLineDashStyle.msoLineRoundDot:
                    case Microsoft.Office.Core.MsoLineDashStyle.msoLineSysDot:
                        return RoundDot;

                    case Microsoft.Office.Core.MsoLineDashStyle.msoLineDash:
                        return Dash;

                    // Dash-dot-dot and the system dash-dot share the dash-dot brush, so one-dot
                    // and two-dot patterns look alike here. Only the long variants keep a separate
                    // two-dot brush.
                    case Microsoft.Office.Core.MsoLineDashStyle.msoLineDashDot:
                    case Microsoft.Office.Core.MsoLineDashStyle.msoLineDashDotDot:
                    case Microsoft.Office.Core.MsoLineDashStyle.msoLineSysDashDot:
                        return DashDot;

                    case Microsoft.Office.Core.MsoLineDashStyle.msoLineLongDash:
                        return LongDash;

                    case Microsoft.Office.Core.MsoLineDashStyle.msoLineLongDashDot:
                        return LongDashDot;

                    case Microsoft.Office.Core.MsoLineDashStyle.msoLineLongDashDotDot:
                        return LongDashDotDot;
                }
            }

            // Reached for null, for non-LineDashStyle input, and for Office values that have no
            // case, such as the mixed-style value.
            return Brushes.Transparent;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }


        #endregion  // IValueConverter Members
    }
}
