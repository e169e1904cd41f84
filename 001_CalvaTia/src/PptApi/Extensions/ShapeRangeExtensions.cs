/*
 * Extension methods on PowerPoint ShapeRange objects: centring a range on the slide size, nudging
 * a newly placed single shape away from its siblings, and selecting it only in Normal view. They
 * also add one-based First and FirstOrDefault accessors. Both nudging methods use
 * ShapesLeftTopSorted to list every other shape in the collection, ordered by left edge and then
 * by top edge.
 */
using System;
using System.Linq;

using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

using MelmeTor;
using MelmeTor.Extensions;

// This must be after the powerpoint interops. It will cause Shapes to not be found.
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using System.Collections.Generic;
using ShapeRange = Microsoft.Office.Interop.PowerPoint.ShapeRange;

namespace CalvaTia.PptApi.Extensions
{
    public static class ShapeRangeExtensions
    {
        public static void Center(this ShapeRange sr, Presentation presentation)
        {
            // Uses the master's size as the slide size; a 960-wide master and a 200-wide range
            // give Left 380.
            sr.Left = (presentation.SlideMaster.Width - sr.Width) / 2f;
            sr.Top = (presentation.SlideMaster.Height - sr.Height) / 2;
        }

        public static void MakePositionUnique(this ShapeRange sr, Shapes shapes)
        {
            // Ranges holding more than one shape are left where they are.
            if(sr.Count == 1)
            {
                var newShape = sr[1];
                foreach(var shape in shapes.ShapesLeftTopSorted(sr[1]))
                {
                    // Shifts 12 points right and 12 down once for every other shape in the
                    // collection, whatever that shape's position.
                    newShape.Left = newShape.Left + 12;
                    newShape.Top = newShape.Top + 12;
                }
            }
        }

        public static void MakePositionUniqueVertical(this ShapeRange sr, Shapes shapes)
        {
            if (sr.Count == 1)
            {
                var newShape = sr[1];
                foreach (var shape in shapes.ShapesLeftTopSorted(newShape))
                {
                    // Each pass moves the shape down by its own height plus 12 points, once per
                    // other shape.
                    newShape.Top = newShape.Top + newShape.Height + 12;
                }
            }
        }

        public static void Select(this ShapeRange sr, DocumentWindow window)
        {
            // Selection is attempted only in Normal view; in any other view nothing happens.
            if (window.ViewType == PpViewType.ppViewNormal)
            {
                sr.Select(MsoTriState.msoTrue);
            }
        }

        public static Shape First(this ShapeRange sr)
        {
            // Interop ranges are one-based, so sr[1] is the first shape; an empty range throws, as
            // LINQ First does.
            ThrowUtils.ThrowIfTrue<InvalidOperationException>(sr.Count == 0, "Sequence contains no elements");
            return sr[1];
        }

        public static Shape FirstOrDefault(this ShapeRange sr)
        {
            return sr.Count > 0 ? sr[1] : null;
        }

        private static IEnumerable<Shape> ShapesLeftTopSorted(this Shapes shapes, Shape shape)
        {
            return shapes
                .ToEnumerable(true)
                .Where(e => e.Id != shape.Id)
                .OrderBy(e => e.Left)
                .ThenBy(e => e.Top);
        }
    }
}
