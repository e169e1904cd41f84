/*
 * Supplies a fixed list of twelve dash styles, with default picks given as positions in that list.
 */
using System.Collections.Generic;
using Microsoft.Office.Core;
using CalvaTia.Common.Models;
using MelmeTor.Model;

namespace CalvaTia.Productivity.Models
{
    public class OutlineSettingsDashStyles : OutlineSettings<LineDashStyle>
    {
        public OutlineSettingsDashStyles(Container container) : base(container)
        {
        }
        /// <summary>
        /// Being static, it is initialized before any instance constructor, including the base one
        /// that reads Values. Element order must stay in step with the indices in
        /// DefaultPreferences.
        /// </summary>
        private static IEnumerable<LineDashStyle> mValues = new[] {
            new LineDashStyle(MsoLineDashStyle.msoLineDash),
            new LineDashStyle(MsoLineDashStyle.msoLineDashDot),
            new LineDashStyle(MsoLineDashStyle.msoLineDashDotDot),
            new LineDashStyle(MsoLineDashStyle.msoLineLongDash),
            new LineDashStyle(MsoLineDashStyle.msoLineLongDashDot),
            new LineDashStyle(MsoLineDashStyle.msoLineLongDashDotDot),
            new LineDashStyle(MsoLineDashStyle.msoLineRoundDot),
            new LineDashStyle(MsoLineDashStyle.msoLineSolid),
            new LineDashStyle(MsoLineDashStyle.msoLineSquareDot),
            new LineDashStyle(MsoLineDashStyle.msoLineSysDash),
            new LineDashStyle(MsoLineDashStyle.msoLineSysDashDot),
            new LineDashStyle(MsoLineDashStyle.msoLineSysDot)
        };
        /// <summary>
        /// These are positions in mValues: Start 7 gives msoLineSolid, Head 11 gives msoLineSysDot
        /// and Tail 0 gives msoLineDash.
        /// </summary>
        protected override IDictionary<string, int> DefaultPreferences()
        {
            return new Dictionary<string, int>()
            {
                {"Start", 7},
                {"Head", 11},
                {"Tail", 0}
            }; 
        }

        protected override IEnumerable<LineDashStyle> Values
        {
            // Every instance returns the same shared array.
            get { return mValues; }
        }
    }
}
