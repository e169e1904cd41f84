/*
 * Collects the PowerPoint text ranges in shapes, descending into groups, SmartArt, tables and
 * charts so nested text is reached. Top-level shapes go through ExtractTextRangesRecursive, which
 * passes groups to ExtractGroupShapesTextRangesRecursive. That method calls itself for nested
 * groups and branches to the table and chart overloads. All of them are lazy iterators, so COM
 * objects are only read as the caller enumerates.
 */
using System.Collections.Generic;
using CalvaTia.Properties;
using MelmeTor;
using MelmeTor.Extensions;
using Point = System.Drawing.Point;
using Workbook = Microsoft.Office.Interop.Excel.Workbook;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System.Runtime.ExceptionServices;
using System.Security;
using System;
using System.Collections.Concurrent;
using System.Diagnostics.Contracts;
using System.Windows.Forms;
using Chart = Microsoft.Office.Interop.PowerPoint.Chart;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using Msg = CalvaTia.Properties.Resources;
using Path = System.IO.Path;

namespace CalvaTia.PptApi.Extensions
{
    public static partial class PptUtils
    {
        #region TextRanges

        private static IEnumerable<TextRange2> ExtractTextRanges(Chart chart)
        {
            // A chart yields its title first, when it has one, then each of its shapes that has a
            // text frame.
            if (chart.HasTitle)
                yield return chart.ChartTitle.Format.TextFrame2.TextRange;

            foreach (var shape in chart.Shapes.ToEnumerable<Shape>(false))
            {
                if (!shape.HasTextFrame.ToBool())
                    continue;
                yield return shape.TextFrame2.TextRange;
            }
        }

        public static IEnumerable<TextRange2> ExtractTextRangesRecursive(IEnumerable<Shape> shapes)
        {
            foreach (var shape in shapes)
            {
                // At the top level, a shape counts only if its frame actually holds text.
                if (shape.HasTextFrame.ToBool() && shape.TextFrame2.HasText.ToBool())
                    yield return shape.TextFrame2.TextRange;
                if (shape.Type == MsoShapeType.msoGroup)
                    foreach (var text in PptUtils.ExtractGroupShapesTextRangesRecursive(shape.GroupItems))
                        yield return text;
            }
        }

        public static IEnumerable<TextRange2> ExtractGroupShapesTextRangesRecursive(GroupShapes groupShapes)
        {
            foreach (Shape item in groupShapes)
            {
                // Inside groups, every text frame is yielded, whether empty or not.
                if (item.HasTextFrame.ToBool())
                    yield return item.TextFrame2.TextRange;

                // SmartArt inner items are walked through GroupItems only when
                // SupportsSmartArtTextRanges is set, while groups are always walked.
                if ((item.Type == MsoShapeType.msoSmartArt && PptUtils.SupportsSmartArtTextRanges) || item.Type == MsoShapeType.msoGroup)
                    foreach (var rangeItem in PptUtils.ExtractGroupShapesTextRangesRecursive(item.GroupItems))
                        yield return rangeItem;
                // Table and chart content is reached only when the shape has that type and also
                // reports HasTable or HasChart.
                if (item.Type == MsoShapeType.msoTable && item.HasTable.ToBool())
                    foreach (var rangeItem in PptUtils.ExtractTextRanges(item.Table))
                        yield return rangeItem;

                if (item.Type == MsoShapeType.msoChart && item.HasChart.ToBool())
                    foreach (var rangeItem in PptUtils.ExtractTextRanges(item.Chart))
                        yield return rangeItem;
            }
        }
        #endregion
    }
}
