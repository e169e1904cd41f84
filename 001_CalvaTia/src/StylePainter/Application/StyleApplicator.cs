using System.Linq;
using CalvaTia.Common.Interfaces;
using CalvaTia.StylePainter.Models;
using MelmeTor.Model;
using Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.StylePainter.Application
{
    /// <summary>
    /// Copies a style's attributes from the shape that defines it onto another shape.
    /// </summary>
    public class StyleApplicator
    {
        /// <summary>
        /// Each attribute of the style that both shapes have is copied from src to dst, and dst
        /// then carries the style's tag. Returns the PowerPoint shape under dst, or null.
        /// </summary>
        public Shape Apply(Container container, StylePainterTag style, IShape src, IShape dst)
        {
            foreach (var attribute in style.Attributes.OfType<IAttribute>())
            {
                if (attribute.Has(src) && attribute.Has(dst))
                {
                    attribute.Set(dst, attribute.Get(src));
                }
            }

            var shape = dst.UnderlyingObject as Shape;
            if (shape != null)
            {
                new StylePainterTag(style).Save(shape);
            }
            return shape;
        }
    }
}
