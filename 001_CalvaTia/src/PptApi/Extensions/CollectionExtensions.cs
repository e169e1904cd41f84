using System.Collections;
using System.Collections.Generic;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MelmeTor.Extensions;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using ShapeRange = Microsoft.Office.Interop.PowerPoint.ShapeRange;
using TextRange2 = Microsoft.Office.Core.TextRange2;

namespace CalvaTia.PptApi.Extensions
{
    /// <summary>
    /// The host's collections as typed sequences. With recursive, a shape collection gives the
    /// members of its groups, to any depth, in place of the group shapes; the other collections
    /// hold no nested items, so the flag changes nothing for them.
    /// </summary>
    public static class CollectionExtensions
    {
        public static IEnumerable<Shape> ToEnumerable(this Shapes shapes, bool recursive = false)
        {
            return Shapes(shapes, recursive);
        }

        public static IEnumerable<Shape> ToEnumerable(this GroupShapes shapes, bool recursive = false)
        {
            return Shapes(shapes, recursive);
        }

        public static IEnumerable<Shape> ToEnumerable(this ShapeRange shapes, bool recursive = false)
        {
            return Shapes(shapes, recursive);
        }

        public static IEnumerable<Slide> ToEnumerable(this Slides slides, bool recursive = false)
        {
            return slides.ToEnumerable<Slide>(recursive);
        }

        public static IEnumerable<CustomLayout> ToEnumerable(this CustomLayouts layouts, bool recursive = false)
        {
            return layouts.ToEnumerable<CustomLayout>(recursive);
        }

        public static IEnumerable<Design> ToEnumerable(this Designs designs, bool recursive = false)
        {
            return designs.ToEnumerable<Design>(recursive);
        }

        public static IEnumerable<Row> ToEnumerable(this Rows rows, bool recursive = false)
        {
            return rows.ToEnumerable<Row>(recursive);
        }

        public static IEnumerable<Cell> ToEnumerable(this CellRange cells, bool recursive = false)
        {
            return cells.ToEnumerable<Cell>(recursive);
        }

        /// <summary>
        /// The parts of a text range, such as the runs that TextRange2.Runs() returns.
        /// </summary>
        public static IEnumerable<TextRange2> ToEnumerable(this TextRange2 ranges, bool recursive = false)
        {
            return ranges.ToEnumerable<TextRange2>(recursive);
        }

        private static IEnumerable<Shape> Shapes(IEnumerable shapes, bool recursive)
        {
            foreach (Shape shape in shapes)
            {
                if (recursive && shape.Type == MsoShapeType.msoGroup)
                {
                    foreach (var item in Shapes(shape.GroupItems, true))
                    {
                        yield return item;
                    }
                }
                else
                {
                    yield return shape;
                }
            }
        }
    }
}
