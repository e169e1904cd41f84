using System;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Common.Models;
using CalvaTia.ExcelLink.Models;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace CalvaTia.Productivity.Models
{
    /// <summary>
    /// Shape tests that answer false instead of throwing, for shapes the host cannot read (being
    /// deleted, in a locked view).
    /// </summary>
    public static class ShapeSafeExtensions
    {
        public static bool IsTableSafe(this Shape shape)
        {
            return Safe(() => shape.HasTable == MsoTriState.msoTrue);
        }

        public static bool IsChartSafe(this Shape shape)
        {
            return Safe(() => shape.HasChart == MsoTriState.msoTrue);
        }

        public static bool IsPictureSafe(this Shape shape)
        {
            return Safe(() => shape.Type == MsoShapeType.msoPicture);
        }

        /// <summary>
        /// A picture made by the Excel link carries the link's source tag.
        /// </summary>
        public static bool IsExcelLinkShapeSafe(this Shape shape)
        {
            return Safe(() => Tag.Has<ExcelLinkSourceTag>(shape));
        }

        private static bool Safe(Func<bool> test)
        {
            try
            {
                return test();
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
