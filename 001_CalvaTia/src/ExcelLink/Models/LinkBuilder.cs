using Microsoft.Office.Interop.PowerPoint;
using MelmeTor.Model;

namespace CalvaTia.ExcelLink.Models
{
    /// <summary>
    /// Makes the picture that stands for a pasted table or chart.
    /// </summary>
    public class LinkBuilder : ModelBase
    {
        public LinkBuilder(Container container) : base(container) { }

        /// <summary>
        /// Copies the shape and pastes it as a picture over it; the shape itself is left as it is.
        /// </summary>
        public virtual Shape CreateShape(Shape shape)
        {
            shape.Copy();
            return Container.Factory.Create<SelectionPpt>(Container).PasteEmf(shape);
        }
    }
}
