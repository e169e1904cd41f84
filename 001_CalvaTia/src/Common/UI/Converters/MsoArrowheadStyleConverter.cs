/*
 * Maps an Office arrowhead style to one of six UI elements supplied through properties. The mixed
 * style is shown as None. Input that is not an MsoArrowheadStyle, or a value with no case, gives
 * null.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows;

using MsoCore = Microsoft.Office.Core;


namespace CalvaTia.Common.UI.Converters
{
    public class MsoArrowheadStyleConverter : IValueConverter
    {
        public MsoArrowheadStyleConverter() { }


        #region Public Properties


        /// <summary>
        /// Each property hands out the same element instance on every conversion, not a copy, and a
        /// WPF element can have only one parent at a time.
        /// </summary>
        public UIElement None
        {
            get;
            set;
        }

        public UIElement Triangle
        {
            get;
            set;
        }

        public UIElement Open
        {
            get;
            set;
        }

        public UIElement Stealth
        {
            get;
            set;
        }

        public UIElement Diamond
        {
            get;
            set;
        }

        public UIElement Oval
        {
            get;
            set;
        }


        #endregion  // Public Properties



        #region IValueConverter Members


        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A boxed int fails this test even when it holds a valid arrowhead number; only a
            // boxed MsoArrowheadStyle passes.
            if (value is MsoCore.MsoArrowheadStyle)
            {
                var style = (MsoCore.MsoArrowheadStyle)value;

                switch (style)
                {
                    // Mixed, reported when the arrowheads in a selection differ, shares the None
                    // element.
                    case MsoCore.MsoArrowheadStyle.msoArrowheadStyleMixed:
                    case MsoCore.MsoArrowheadStyle.msoArrowheadNone:
                        return None;

                    case MsoCore.MsoArrowheadStyle.msoArrowheadTriangle:
                        return Triangle;

                    case MsoCore.MsoArrowheadStyle.msoArrowheadOpen:
                        return Open;

                    case MsoCore.MsoArrowheadStyle.msoArrowheadStealth:
                        return Stealth;

                    case MsoCore.MsoArrowheadStyle.msoArrowheadDiamond:
                        return Diamond;

                    case MsoCore.MsoArrowheadStyle.msoArrowheadOval:
                        return Oval;
                }
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }


        #endregion  // IValueConverter Members
    }
}
