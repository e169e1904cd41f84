using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Linq;
using MelmeTor.Extensions;
using MelmeTor.Patterns.Enumeration;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;


namespace CalvaTia.PptApi.Extensions
{
    public static partial class ShapeExtensions
    {
        /// <summary>
        /// Recursively enumerates subshapes of all shape types including groups.
        /// </summary>
        public static IEnumerable<Shape> EnumerateSubShapes(this Shape shape)
        {
            // A non-group shape yields only itself; nested groups are walked to any depth, and the
            // group shape itself is included along with its items.
            return shape.SelfAndDescendants(s => s.Type == MsoShapeType.msoGroup ? s.GroupItems.OfType<Shape>() : EnumerableUtils.Empty<Shape>());
        }

        /// <summary>
        /// Enumerates subshapes of all given shapes.
        /// </summary>
        public static IEnumerable<Shape> EnumerateSubShapes(this IEnumerable<Shape> shapes)
        {
            // Lazy, so each input shape's tree is walked only as the caller advances; an empty
            // input yields nothing.
            foreach (var subShape in shapes.SelectMany(shape => shape.EnumerateSubShapes()))
            {
                yield return subShape;
            }
        }

        /// <summary>
        /// Enumerates the items of a group shape, or the shape itself when it is not a group.
        /// </summary>
        public static IEnumerable<Shape> EnumerateSubGroupItems(this Shape shape)
        {
            // Unlike EnumerateSubShapes, this goes only one level down and does not yield the
            // group shape itself.
            if (shape.Type == MsoShapeType.msoGroup)
            {
                foreach (Shape item in shape.GroupItems)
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
