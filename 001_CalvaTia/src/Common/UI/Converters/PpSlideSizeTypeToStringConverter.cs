/*
 * Produces a readable label for a PowerPoint slide size type. A fixed table gives aspect ratios
 * and paper names. Values missing from the table fall back to their enum name, passed through
 * StripBegin with the "ppSlideSize" prefix. IndexEntryToSlideSizeStringConverter uses Instance of
 * this class to build the start of its own label.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;

using MelmeTor;
using MelmeTor.Patterns;
using MelmeTor.Extensions;

namespace CalvaTia.Common.UI.Converters
{
    [ValueConversion(typeof(Microsoft.Office.Interop.PowerPoint.PpSlideSizeType), typeof(string))]
    public class PpSlideSizeTypeToStringConverter : Singleton<PpSlideSizeTypeToStringConverter>, IValueConverter
    {
        /// <summary>
        /// The table is an instance field, so each instance builds its own copy. Keys must stay
        /// distinct, because the collection initializer calls Add, which throws ArgumentException
        /// on a duplicate key when the instance is created. Values may repeat: both on-screen and
        /// 16x10 give "16:10".
        /// </summary>
        Dictionary<Microsoft.Office.Interop.PowerPoint.PpSlideSizeType, string> Mappings = new Dictionary<Microsoft.Office.Interop.PowerPoint.PpSlideSizeType, string>()
        {
            { Microsoft.Office.Interop.PowerPoint.PpSlideSizeType.ppSlideSizeOnScreen, "16:10" },
            { Microsoft.Office.Interop.PowerPoint.PpSlideSizeType.ppSlideSizeOnScreen16x9, "16:9" },
            { Microsoft.Office.Interop.PowerPoint.PpSlideSizeType.ppSlideSizeOnScreen16x10, "16:10" },
            { (Microsoft.Office.Interop.PowerPoint.PpSlideSizeType)0, "4:3" },
            { Microsoft.Office.Interop.PowerPoint.PpSlideSizeType.ppSlideSizeLetterPaper, "Letter Paper (8.5x11)" },
            { Microsoft.Office.Interop.PowerPoint.PpSlideSizeType.ppSlideSizeLedgerPaper, "Legder Paper (11x17)" },
            { Microsoft.Office.Interop.PowerPoint.PpSlideSizeType.ppSlideSizeA4Paper, "A4 Paper (210x297)" },
            { Microsoft.Office.Interop.PowerPoint.PpSlideSizeType.ppSlideSizeCustom, "Custom" },
            { Microsoft.Office.Interop.PowerPoint.PpSlideSizeType.ppSlideSize35MM, "35mm" },
            { Microsoft.Office.Interop.PowerPoint.PpSlideSizeType.ppSlideSizeOverhead, "Overhead" },
            { Microsoft.Office.Interop.PowerPoint.PpSlideSizeType.ppSlideSizeB4ISOPaper, "B4 (ISO) Paper (250x353)" },
            { Microsoft.Office.Interop.PowerPoint.PpSlideSizeType.ppSlideSizeB5ISOPaper, "B5 (ISO) Paper (176x250)" },
            { Microsoft.Office.Interop.PowerPoint.PpSlideSizeType.ppSlideSizeBanner, "Banner" },
            { Microsoft.Office.Interop.PowerPoint.PpSlideSizeType.ppSlideSizeHagakiCard, "Hagaki Card (100x148mm)" },
            { Microsoft.Office.Interop.PowerPoint.PpSlideSizeType.ppSlideSizeA3Paper, "A3 Paper (297x420mm)" },
            { Microsoft.Office.Interop.PowerPoint.PpSlideSizeType.ppSlideSizeB4JISPaper, "B4 (JIS) Paper (364x257mm)" },
            { Microsoft.Office.Interop.PowerPoint.PpSlideSizeType.ppSlideSizeB5JISPaper, "B5 (JIS) Paper (182x257mm)" },
        };

        public PpSlideSizeTypeToStringConverter() { }


        #region IValueConverter Members


        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unboxing cast: null throws NullReferenceException, and a value of another type
            // throws InvalidCastException.
            Microsoft.Office.Interop.PowerPoint.PpSlideSizeType sizeType = (Microsoft.Office.Interop.PowerPoint.PpSlideSizeType)value;

            if (Mappings.ContainsKey(sizeType))
                return Mappings[sizeType];

            // Enum.ToString gives the member name, or the number as digits for a value with no
            // named member.
            return value.ToString().StripBegin("ppSlideSize");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }


        #endregion  // IValueConverter Members
    }
}
