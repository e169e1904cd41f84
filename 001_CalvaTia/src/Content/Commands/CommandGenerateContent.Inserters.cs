/*
 * Builds slide content from composable IInserter objects, each of which adds shapes inside a
 * target rectangle and yields them lazily. The stack inserters split the rectangle into equal
 * slots separated by spacing and hand each slot to an item inserter, along with an ItemOfSeries
 * carrying the count and the slot index. The headered inserters split their rectangle into a
 * header and a body. The other inserters create concrete shapes (a table, text boxes, chevrons or
 * a coloured process) and style them through TextBoxUtils. Because every Insert is an iterator,
 * nothing reaches the slide, not even the title, until the caller enumerates the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Interop;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.PptApi.Extensions;
using CalvaTia.Ppt;
using MelmeTor.Math;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.Model.Extensions;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace CalvaTia.Content.Commands
{
    public partial class CommandGenerateContent : CommandCustomBase
    {

        public partial class StackHorizontal : IInserter
        {

            public IEnumerable<Shape> Insert(Slide slide, RectF rect, ItemOfSeries selected)
            {
                slide.Title().TextFrame2.TextRange.Text = GetTitle();
                // A header takes one extra slot of the same width, but the ItemOfSeries passed
                // below still reports GetCount() as the series length.
                var countRects = GetCount() + (HasHeader() ?  1 : 0);
                // Slot width is the space left after the gaps, divided evenly; for example, width
                // 600, 3 slots and spacing 20 give (600 - 2*20) / 3 ≈ 186.67.
                var blockWidth = (rect.Width - (countRects - 1) * GetSpacing()) / countRects;
                var x = rect.Left;
                foreach(var i in Enumerable.Range(0, countRects))
                {
                    // Shapes from the item inserter are passed straight through, so each slot's
                    // shapes are added while the caller is still enumerating.
                    foreach(var shape in GetItemInserter().Insert(slide, new RectF(x, rect.Top, blockWidth, rect.Height), new ItemOfSeries(GetCount(), i)))
                        yield return shape;
                    // Advancing by width plus spacing makes the last slot end exactly at
                    // rect.Right.
                    x += blockWidth + GetSpacing();
                }
            }       

        }

        public partial class StackVertical : IInserter
        {

            public IEnumerable<Shape> Insert(Slide slide, RectF rect, ItemOfSeries selected)
            {
                slide.Title().TextFrame2.TextRange.Text = GetTitle();
                // Works like the horizontal case along the other axis; for example, height 400, 4
                // items and spacing 10 give (400 - 30) / 4 = 92.5 per item.
                var h = (rect.Height - (GetCount() - 1) * GetSpacing()) / GetCount();
                var y = rect.Top;
                foreach(var i in Enumerable.Range(0, GetCount()))
                {
                    foreach(var shape in GetItemInserter().Insert(slide, new RectF(rect.Left, y, rect.Width, h), new ItemOfSeries(GetCount(), i)))
                        yield return shape;
                    y += h + GetSpacing();
                }
            }       

        }

        public partial class Table : IInserter
        {
        
            /// <summary>
            /// Yields four inserters, one per row count from 2 to 5, each with 10 columns; the name
            /// format receives the column value as {0} and the row value as {1}.
            /// </summary>
            public static IEnumerable<IInserter> GetInserters(bool hasHeaderRow, bool hasHeaderColumn, string nameFormat)
            {
                var rows = new int[] { 2, 3, 4, 5 };
                var cols = new int[] { 10 };
                foreach (var t in rows) 
                {
                    foreach (var g in cols) 
                    {
                        yield return new Table(t, g, hasHeaderRow, hasHeaderColumn, string.Format(nameFormat, g, t));
                    }
                }
            }

            public IEnumerable<Shape> Insert(Slide slide, RectF rect, ItemOfSeries item)
            {
                // The font size of the first text run in the presentation's first body placeholder
                // is read through a ShapeWrapper so that table text matches body text.
                var bodyPlaceholder = ((Presentation)slide.Parent).FindFirstBodyPlaceholder();
                var shapeWrapper = new ShapeWrapper(MelmeTor.Model.Container.CreateTestContainer(), bodyPlaceholder, slide, null, null, ParentType.Master, false, ShapeFeatures.Text | ShapeFeatures.Formatting);
                new Common.Attributes.TextRun.TextRunFontSize(MelmeTor.Model.Container.CreateTestContainer());
                var fontSize = shapeWrapper.TextFrame.TextRuns.First().DataC<FontFormat>().Size;

                slide.Title().TextFrame2.TextRange.Text = GetTitle();
                var shape = slide.Shapes.AddTable(GetRowCount(), GetColumnCount(), rect.Left, rect.Top, rect.Width, rect.Height);
                // Clearing the table style's first-row and first-column emphasis leaves the
                // FormatHeader calls below as the only header styling.
                shape.Table.FirstRow = false;
                shape.Table.FirstCol = false;
                // PowerPoint table cells are 1-based, so both ranges start at 1.
                foreach(var j in Enumerable.Range(1, GetColumnCount()))
                {
                    foreach(var i in Enumerable.Range(1, GetRowCount()))
                    {
                        var cell = shape.Table.Cell(i, j);
                        cell.Shape.Fill.Visible = MsoTriState.msoFalse;
                        TextBoxUtils.FormatBody(cell.Shape, true);
                        cell.Shape.TextFrame2.TextRange.Font.Size = fontSize;
                    }
                }
                // Header formatting runs after the body pass, so it overrides the body styling on
                // those cells.
                if (HasHeaderRow())
                {
                    foreach(var j in Enumerable.Range(1, GetColumnCount()))
                    {
                        TextBoxUtils.FormatHeader(shape.Table.Cell(1, j).Shape, true);
                    }                    
                }

                if (HasHeaderColumn())
                {
                    foreach(var i in Enumerable.Range(1, GetRowCount()))
                    {
                        TextBoxUtils.FormatHeader(shape.Table.Cell(i, 1).Shape, true);
                    }

                    // The first column gets the fixed header width and the rest share what
                    // remains; with a header width of 100, a 600-wide table and 5 columns, the
                    // other columns get 125 each.
                    var firstWidth = TextBoxUtils.DEFAULT_HEADER_WIDTH;
                    var otherWidth = (shape.Width - firstWidth) / (GetColumnCount() - 1);
                    foreach(var j in Enumerable.Range(1, GetColumnCount()))
                    {
                        if (j == 1) shape.Table.Columns[j].Width = firstWidth;
                        else shape.Table.Columns[j].Width = otherWidth;
                    }
                    
                }

                yield return shape;
            }

        }

        /// <summary>
        /// Adds a single horizontal text box that fills the rectangle and is styled as body text.
        /// </summary>
        public class TextBoxApi : IInserter
        {

            public IEnumerable<Shape> Insert(Slide slide, RectF rect, ItemOfSeries item)
            {
                var shape = slide.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, rect.Left, rect.Top, rect.Width, rect.Height);
                TextBoxUtils.FormatBody(shape);
                yield return shape;
            }

        }

        public partial class TextBoxHeaderedHorizontal : IInserter
        {

            public IEnumerable<Shape> Insert(Slide slide, RectF rect, ItemOfSeries selected)
            {
                // The header is at most half the width, capped at DEFAULT_HEADER_WIDTH. Single()
                // throws unless the header inserter yields exactly one shape.
                var shape = GetHeaderInserter().Insert(slide, new RectF(rect.Left, rect.Top, Math.Min(rect.Width * 0.5f, TextBoxUtils.DEFAULT_HEADER_WIDTH), rect.Height), selected).Single();
                TextBoxUtils.FormatHeader(shape);
                yield return  shape;
                // The body starts at the header's actual right edge and takes the remaining width,
                // so any resizing of the header is absorbed by the body.
                var shape2 = GetBodyInserter().Insert(slide, new RectF(shape.Right(), rect.Top, rect.Right - shape.Right(), rect.Height), selected).Single();
                TextBoxUtils.FormatBody(shape2);
                yield return shape2;
            }

        }

        public partial class TextBoxHeaderedVertical : IInserter
        {

            public IEnumerable<Shape> Insert(Slide slide, RectF rect, ItemOfSeries selected)
            {
                
                // The header is at most half the height, capped at DEFAULT_HEADER_HEIGHT. As in
                // the horizontal case, each sub-inserter must yield exactly one shape.
                var shape = GetHeaderInserter().Insert(slide, new RectF(rect.Left, rect.Top, rect.Width, Math.Min(rect.Height * 0.5f, TextBoxUtils.DEFAULT_HEADER_HEIGHT)), selected).Single();
                TextBoxUtils.FormatHeader(shape);
                yield return  shape;
                // The body starts below the header and its height is reduced by the header's
                // actual height.
                var shape2 = GetBodyInserter().Insert(slide, new RectF(rect.Left, shape.Bottom(), rect.Width, rect.Height - shape.Height), selected).Single();
                TextBoxUtils.FormatBody(shape2);
                yield return shape2;
            }

        }

        public class TextBoxMaster : IInserter
        {

            public IEnumerable<Shape> Insert(Slide slide, RectF rect, ItemOfSeries selected)
            {
                // Relies on the clipboard already holding content; the shapes collection is
                // 1-based, so [1] is the first pasted shape, which is then moved and sized to the
                // rectangle.
                var shape = slide.Shapes.Paste()[1];
                shape.Left = rect.Left;
                shape.Top = rect.Top;
                shape.Width = rect.Width;
                shape.Height = rect.Height;
                TextBoxUtils.FormatBody(shape);
                yield return shape;
            }

        }

        public partial class Chevron : IInserter
        {

            public IEnumerable<Shape> Insert(Slide slide, RectF rect, ItemOfSeries selected)
            {
                // The first item of a series is a pentagon, whose left edge is flat; later items
                // are chevrons whose notch takes the previous item's point. Each shape is Offset
                // wider than its slot, so its point reaches into the next slot.
                var shape = slide.Shapes.AddShape(
                    selected.IsFirst
                        ? MsoAutoShapeType.msoShapePentagon
                        : MsoAutoShapeType.msoShapeChevron, 
                    rect.Left, rect.Top, rect.Width + Offset, rect.Height);
                var wrapper = new ShapeWrapper(MelmeTor.Model.Container.CreateTestContainer(), shape, slide, null, null, ParentType.Slide, false, ShapeFeatures.Layout);
                // The shape's adjustment is set to Offset through a layout-only wrapper, so the
                // depth of the point matches the extra width added above.
                _adjustment.Set(wrapper, new[] { Offset });
                TextBoxUtils.FormatBody(shape);
                yield return shape;
            }

        }

        public partial class ColoredProcess : IInserter
        {

            public IEnumerable<Shape> Insert(Slide slide, RectF rect, ItemOfSeries selected)
            {
                // Works from right to left: each pass halves the remaining horizontal range, draws
                // in the right half and keeps the left half for the next pass.
                var nextRect = new Range<float>(rect.Left, rect.Width);
                foreach (var index in Enumerable.Range(0, N))
                {
                    Shape shape = null; 
                    // Example with Left 0, width 800 and N 3: pass 0 draws a rectangle at 400
                    // (width 400), pass 1 draws a chevron at 200 (width 200 + Offset), and pass 2,
                    // the last, takes the whole remaining range 0–200.
                    var previousRect = new Range<float>(nextRect.Start, nextRect.Length * 0.5f);
                    var nextRect2 = new Range<float>(previousRect.End, nextRect.Length * 0.5f);
                    if (index == 0)
                    {
                        shape = slide.Shapes.AddShape(
                        MsoAutoShapeType.msoShapeRectangle, nextRect2.Start, rect.Top, nextRect2.Length, rect.Height);
                        
                    }
                    else
                    {
                        // The last pass uses all of the remaining range instead of its right half,
                        // so no gap is left at the left edge.
                        if (index == N - 1) nextRect2 = nextRect;
                        shape = slide.Shapes.AddShape(
                        MsoAutoShapeType.msoShapeChevron, nextRect2.Start, rect.Top, nextRect2.Length + Offset, rect.Height);
                        var wrapper = new ShapeWrapper(MelmeTor.Model.Container.CreateTestContainer(), shape, slide, null, null, ParentType.Slide, false, ShapeFeatures.Layout);
                        _adjustment.Set(wrapper, new[] { Offset });
                    }

                    TextBoxUtils.FormatBody(shape);
                    shape.TextFrame2.TextRange.ParagraphFormat.Alignment = MsoParagraphAlignment.msoAlignLeft;
                    shape.TextFrame2.MarginLeft = 10;
                    // Every shape except the leftmost gets extra left margin, because the point of
                    // the chevron added after it, to its left, overlaps it by Offset.
                    if (index < N - 1) shape.TextFrame2.MarginLeft += Offset;
                    shape.Fill.Solid();
                    // The theme accent is chosen by the series index, so neighbouring series items
                    // use successive accent colours.
                    shape.Fill.ForeColor.ObjectThemeColor = (MsoThemeColorIndex)((int)MsoThemeColorIndex.msoThemeColorAccent1 + selected.Index);
                    // Brightness falls from right to left; with N 3 the passes get 2/3, 1/3 and 0.
                    shape.Fill.ForeColor.Brightness = (N - index - 1) / (float)N;
                    shape.Line.Visible = MsoTriState.msoFalse;
                    nextRect = previousRect;

                    yield return shape;
                }
                
            }

        }

    }
}
