using System.Collections.Generic;
using System.Linq;
using CalvaTia.PptApi.Extensions;
using Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.Builder.Models
{
    public static class ShapeTextExtensions
    {
        /// <summary>
        /// The first text that is not empty among the shapes, in their order; empty when none has
        /// one.
        /// </summary>
        public static string GetFirstText(this IEnumerable<Shape> shapes)
        {
            return shapes.Select(shape => shape.ShapeText()).FirstOrDefault(text => !string.IsNullOrEmpty(text)) ?? string.Empty;
        }
    }
}
