using MelmeTor.Model;
using Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.PptApi.Extensions
{
    public static class ShapesPasteExtensions
    {
        /// <summary>
        /// Pastes the clipboard into target and writes the pasted shapes into dst; the host pastes
        /// onto another sheet at the position the copied shapes stand.
        /// </summary>
        public static void PasteShapeAndPositionFromPpt(this Shapes target, Container container, DocObj<ShapeRange> dst)
        {
            dst.Value = target.Paste();
        }
    }
}
