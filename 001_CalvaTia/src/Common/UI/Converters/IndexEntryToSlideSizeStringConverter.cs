/*
 * Builds the slide-size label for a library index entry. The size type goes through
 * PpSlideSizeTypeToStringConverter, and for a custom size the width and height, held in points,
 * are appended in centimetres or inches, chosen from CurrentRegion.
 */
using System;
using System.Globalization;
using System.Windows.Data;

using MelmeTor.Patterns;

using LibraryIndex = CalvaTia.Library.Index;
using AlignmentModels = CalvaTia.Alignment.Models;


namespace CalvaTia.Common.UI.Converters
{
    [ValueConversion(typeof(LibraryIndex.IndexEntry), typeof(string))]
    public class IndexEntryToSlideSizeStringConverter : Singleton<IndexEntryToSlideSizeStringConverter>, IValueConverter
    {
        /// <summary>
        /// Taken from the current region when the instance is created; assign CurrentRegion to pick
        /// the unit system explicitly.
        /// </summary>
        private RegionInfo _currentRegion = RegionInfo.CurrentRegion;

        #region Public Properties


        public RegionInfo CurrentRegion
        {
            get { return _currentRegion; }
            set { _currentRegion = value; }
        }


        #endregion  // Public Properties



        #region Constructor


        public IndexEntryToSlideSizeStringConverter() { }


        #endregion  // Constructor



        #region IValueConverter Members


        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Direct cast: a value that is not an IndexEntry throws InvalidCastException, and null
            // throws when SlideSize is read.
            LibraryIndex.IndexEntry entry = (LibraryIndex.IndexEntry)value;
            string str = (string)PpSlideSizeTypeToStringConverter.Instance.Convert(entry.SlideSize, typeof(Microsoft.Office.Interop.PowerPoint.PpSlideSizeType), null, culture);

            if (entry.SlideSize == Microsoft.Office.Interop.PowerPoint.PpSlideSizeType.ppSlideSizeCustom)
            {
                // Casting the first branch to BaseUnit gives the conditional a common type, so
                // either unit class fits in var.
                var units = (CurrentRegion.IsMetric) ? (AlignmentModels.BaseUnit)new AlignmentModels.UnitCentimeters() : new AlignmentModels.UnitInches();

                // Produces text of the form "<label>, W:x.xx H:y.yy <unit name>". The F2
                // formatting uses the current thread culture, not the culture argument.
                str = string.Format("{0}, W:{1} H:{2} {3}", str,
                    units.PointsToUnit(entry.SlideWidth).ToString("F2"),
                    units.PointsToUnit(entry.SlideHeight).ToString("F2"),
                    units.Name.ToString()
                );
            }

            return str;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }


        #endregion  // IValueConverter Members
    }
}
