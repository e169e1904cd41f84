/*
 * Reads the border of a chart element inside a PowerPoint shape and turns it into an OutlineStyle.
 * The border object is found by resolving ChartBorderLink against the shape. Its Excel-typed
 * values are then converted: color goes through ColorFactory, and weight and dash style go through
 * the two static lookup tables, which throw for any value they do not list.
 */
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using System;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;
using MelmeTor;

namespace CalvaTia.Common.Models.Properties
{
    public class PpOutlineStyleChartBorderProperty : PpOutlineStyleProperty
    {
        public IPropertyLink ChartBorderLink { get; private set; }

        public PpOutlineStyleChartBorderProperty(IShape shape, IPropertyLink link, IPropertyLink chartBorderLink) : base(shape, link)
                    => ChartBorderLink = chartBorderLink;

        public override OutlineStyle FromLineFormat()
        {
            var chartBorder = GetChartBorder();
            // The fifth argument is true only when the border's Color, read dynamically, is zero
            // or greater; the fourth argument is always null and the last is always 0.
            return new OutlineStyle(ColorFactory.Create((int) chartBorder.Color),
                XlBorderWeightToFloat((XlBorderWeight) chartBorder.Weight),
                XlLineStyleToMsoLineDashStyle((XlLineStyle) chartBorder.LineStyle),
                null, Utils.ToDynamic(chartBorder.Color) >= 0, 0f);
        }

        private ChartBorder GetChartBorder() => ChartBorderLink.GetTarget(Shape) as ChartBorder;

        /// <summary>
        /// Maps Excel border weights to point widths: hairline is 0.5, thin 1, medium 2 and thick
        /// 3. Any other value throws ArgumentOutOfRangeException.
        /// </summary>
        public static float XlBorderWeightToFloat(XlBorderWeight borderWeight)
        {
            switch (borderWeight)
            {
                case XlBorderWeight.xlHairline:     return 0.5f;
                case XlBorderWeight.xlThin:         return 1;
                case XlBorderWeight.xlMedium:       return 2;
                case XlBorderWeight.xlThick:        return 3;

                default: throw new ArgumentOutOfRangeException(nameof(borderWeight));
            }
        }
        /// <summary>
        /// Excel styles with no matching dash (double, the gray patterns, automatic) fall back to
        /// solid. xlDot becomes square dot, slant dash-dot becomes plain dash-dot, and none maps to
        /// the mixed value. Unlisted values throw.
        /// </summary>
        public static MsoLineDashStyle XlLineStyleToMsoLineDashStyle(XlLineStyle lineStyle)
        {
            switch (lineStyle)
            {
                case XlLineStyle.xlContinuous:     return MsoLineDashStyle.msoLineSolid;
                case XlLineStyle.xlDash:          return MsoLineDashStyle.msoLineDash;
                case XlLineStyle.xlDashDot:        return MsoLineDashStyle.msoLineDashDot;
                case XlLineStyle.xlDashDotDot:     return MsoLineDashStyle.msoLineDashDotDot;
                case XlLineStyle.xlDot:           return MsoLineDashStyle.msoLineSquareDot;
                case XlLineStyle.xlDouble:        return MsoLineDashStyle.msoLineSolid;
                case XlLineStyle.xlLineStyleNone:     return MsoLineDashStyle.msoLineDashStyleMixed;
                case XlLineStyle.xlSlantDashDot:   return MsoLineDashStyle.msoLineDashDot;
                case XlLineStyle.xlGray25:         return MsoLineDashStyle.msoLineSolid;
                case XlLineStyle.xlGray50:         return MsoLineDashStyle.msoLineSolid;
                case XlLineStyle.xlGray75:         return MsoLineDashStyle.msoLineSolid;
                case XlLineStyle.xlAutomatic:      return MsoLineDashStyle.msoLineSolid;

                default: throw new ArgumentOutOfRangeException(nameof(lineStyle));
            }
        }
    }
}
