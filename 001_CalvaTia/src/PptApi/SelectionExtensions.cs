using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace CalvaTia.PptApi
{
    public static class SelectionExtensions
    {
        /// <summary>
        /// Replaces what the selection holds (shapes, text or slides) with the shape.
        /// </summary>
        public static void Select(this Selection selection, Shape shape)
        {
            selection.Unselect();
            shape.Select(MsoTriState.msoTrue);
        }
    }
}
