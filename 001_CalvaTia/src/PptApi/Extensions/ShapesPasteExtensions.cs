using MelmeTor.Model;
using Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.PptApi.Extensions
{
    public static class ShapesPasteExtensions
    {
        /// <summary>
        /// Pastes the clipboard into target, moves the pasted shapes to where the copied shapes
        /// (still the window's selection) stand, and writes them into dst.
        /// </summary>
        public static void PasteShapeAndPositionFromPpt(this Shapes target, Container container, DocObj<ShapeRange> dst)
        {
            ShapeRange source = container.ComponentByType<PptApi>().Selection.ShapeRange;
            float left = source.Left, top = source.Top;
            ShapeRange pasted = target.Paste();
            pasted.Left = left;
            pasted.Top = top;
            dst.Value = pasted;
        }
    }
}
