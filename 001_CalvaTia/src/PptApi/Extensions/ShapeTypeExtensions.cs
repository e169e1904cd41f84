/*
 * Extension methods that classify PowerPoint shape types and placeholder types.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.PptApi.Extensions
{
    public static class ShapeTypeExtensions
    {
        public static bool IsPlaceholder(this MsoShapeType type)
        {
            return type == MsoShapeType.msoPlaceholder;
        }

        /// <summary>
        /// Body text placeholders, including the content (object) placeholders of layouts.
        /// </summary>
        public static bool IsBody(this PpPlaceholderType type)
        {
            // Four placeholder kinds count, body and object, each horizontal or vertical; title
            // and every other kind return false.
            return type == PpPlaceholderType.ppPlaceholderBody
                || type == PpPlaceholderType.ppPlaceholderVerticalBody
                || type == PpPlaceholderType.ppPlaceholderObject
                || type == PpPlaceholderType.ppPlaceholderVerticalObject;
        }
    }
}
