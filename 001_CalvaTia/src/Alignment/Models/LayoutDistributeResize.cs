using System.Linq;
using System.Collections.Generic;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using PpShape = Microsoft.Office.Interop.PowerPoint.Shape;

using CalvaTia.Alignment.Interfaces;
using CalvaTia.Common.Interfaces;
using CalvaTia.PptApi.Models;
using MelmeTor.Extensions;
using MelmeTor.Math;
using MelmeTor.Model;
using MelmeTor;

namespace CalvaTia.Alignment.Models
{
    /// <summary>LayoutDistributeResize implements a distribution logic of shapes.</summary>
    public class LayoutDistributeResize : ILayout
    {
        /// <summary>Initializes the object parameterless.</summary>
        public LayoutDistributeResize() { }

        /// <summary>Initializes the object with attributes.</summary>
        /// <param name="position0">Rule for left position.</param>
        /// <param name="position1">Rule for right position.</param>
        /// <param name="size">Rule for size.</param>
        /// <param name="gap">The gap between shapes.</param>
        public LayoutDistributeResize(IAttribute position0, IAttribute position1, IAttribute size, float gap) : this()
        {
            Position0 = position0;
            Position1 = position1;
            Size = size;
            Gap = gap;
        }


        /// <summary>
        /// Pixel offsets subtracted after conversion to place the callout above the first shape.
        /// </summary>
        public static readonly double OFFSET_ANCHOR = 28;
        public static readonly double OFFSET_PPT_SHAPE_SELECTIONFRAME_PADDING = 10;

        /// <summary>Applies the align algorithm to their shapes.</summary>
        /// <param name="shapes">Source.</param>
        public virtual void Apply(IEnumerable<IShape> shapes, SelectionMode selectionMode)
        {
            var shapesOrdered = shapes.OrderBy(Position0.Get).ToArray();

            float beg = (float)Position0.Get(shapesOrdered.First());
            float end = (float)Position1.Get(shapesOrdered.Last());
            // Equal size per shape after removing fixed gaps, e.g. span 0..100, three shapes, gap
            // 10 gives (100-20)/3 ≈ 26.67; the result can be negative.
            float len = (float)(end - beg - (shapes.Count() - 1) * Gap) / shapes.Count();

            foreach (var shape in shapesOrdered)
                Size.Set(shape, len);
            // The first shape keeps its start; the others are placed at start plus i times size
            // plus gap.
            foreach (var i in Enumerable.Range(1, shapesOrdered.Length - 1))
                Position0.Set(shapesOrdered[i], beg + i * (len + Gap));
            // Setting the end edge last puts the last shape back on the original end point despite
            // float rounding.
            Position1.Set(shapesOrdered.Last(), end);
        }

        /// <summary>No Operation.</summary>
        public void ResetSnappingPoints()
        { }

        public void SetGap(float gap)
        {
            Gap = gap;
        }


        /// <summary>Resolves the callout anchor point which refers to a shape.</summary>
        /// <param name="shapes">Source.</param>
        /// <param name="converter">A unit converter.</param>
        /// <returns>Called point within the shape coordinates.</returns>
        public PointF CalloutAnchor(IEnumerable<IShape> shapes, IConverter<PointF, PointF> converter)
        {
            var shapesOrdered = shapes.OrderBy(Position0.Get).ToArray();
            // Assumes the underlying object is a PowerPoint shape; otherwise the cast yields null.
            var first = shapesOrdered.First().UnderlyingObject as PpShape;
            // Top-centre of the first shape in slide coordinates, converted before the offsets.
            var point = converter.Convert(new PointF(first.Left + 0.5f * first.Width, first.Top));
            return new PointF(point.X - OFFSET_ANCHOR, point.Y - OFFSET_PPT_SHAPE_SELECTIONFRAME_PADDING);
        }


        /// <summary>Gets or sets the Attribute associated with Position[0].</summary>
        public IAttribute Position0 { get; set; }

        /// <summary>Gets or sets the Attribute associated with Position[1].</summary>
        public IAttribute Position1 { get; set; }

        /// <summary>Gets or sets the Attribute associated with Size.</summary>
        public IAttribute Size { get; set; }

        /// <summary>Gets the gap between shapes.</summary>
        public float Gap { get; private set; } 
    }
}
