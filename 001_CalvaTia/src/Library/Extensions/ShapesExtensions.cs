using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.Library.Extensions.Office
{
    public static class ShapesExtensions
    {
        /// <summary>
        /// Inserts the picture file at its own size, embedded (not linked), with its top left
        /// corner at (left, top).
        /// </summary>
        public static Microsoft.Office.Interop.PowerPoint.Shape InsertPicture(this Shapes shapes, string file, float left, float top)
        {
            return shapes.AddPicture(file, MsoTriState.msoFalse, MsoTriState.msoTrue, left, top);
        }
    }
}
