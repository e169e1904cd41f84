/*
 * Reads and writes a shape's width and height as one PointF, ordered by ComparerShapeSize. By
 * default it skips shapes that resize themselves to fit their text.
 */
using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Interfaces;
using MelmeTor;
using MelmeTor.Math;
using MelmeTor.Model;
using MelmeTor.Patterns;
using Microsoft.Office.Core;

namespace CalvaTia.Common.Attributes.Shape
{
    /// <summary>
    /// Width and height as one point.
    /// </summary>
    public class ShapeSize : BaseAttributeShapeScreenPointF
    {
        public ShapeSize(Container container) : base(container, false)
        {
            // Sizes are ordered with the shared ComparerShapeSize.
            ValueComparer = Singleton<ComparerShapeSize>.Instance;
        }

        public ShapeSize(Container container, bool allowAutoSizeShapeToFitText) : this(container)
        {
            // The chained constructor runs first, so the comparer is set whichever constructor is
            // used.
            AllowAutoSizeShapeToFitText = allowAutoSizeShapeToFitText;
        }

        public bool AllowAutoSizeShapeToFitText { get; set; }

        /// <summary>
        /// Shapes that size themselves to their text are left out unless allowed.
        /// </summary>
        public override bool Has(IShape shape)
        {
            // A shape counts when this is allowed, when it has no text frame, or when its AutoSize
            // is anything but msoAutoSizeShapeToFitText; TextFrame is only read when HasTextFrame
            // is true.
            return base.Has(shape) && (AllowAutoSizeShapeToFitText || !shape.HasTextFrame || shape.TextFrame.AutoSize != MsoAutoSize.msoAutoSizeShapeToFitText);
        }

        public override object Get(IShape shape)
        {
            return shape.Size;
        }

        public override void Set(IShape shape, object p)
        {
            shape.Size = (PointF)p;
        }
    }
}
