/*
 * Gives ShapeConverter five more method names. Each passes the PowerPoint shape straight to
 * ToIShape and returns its result unchanged.
 */
using CalvaTia.Common.Interfaces;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.Common.Models
{
    /// <summary>
    /// The names under which the add-in's files call ToIShape.
    /// </summary>
    public partial class ShapeConverter
    {
        /// <summary>
        /// All five make the same call, so any change to the conversion belongs in ToIShape.
        /// </summary>
        public IShape Convert(PowerPoint.Shape shape)
        {
            return ToIShape(shape);
        }

        public IShape Key(PowerPoint.Shape shape)
        {
            return ToIShape(shape);
        }

        public IShape Pptx(PowerPoint.Shape shape)
        {
            return ToIShape(shape);
        }

        public IShape PptToInternal(PowerPoint.Shape shape)
        {
            return ToIShape(shape);
        }

        public IShape ConvertPptToSimpleShape(PowerPoint.Shape shape)
        {
            return ToIShape(shape);
        }
    }
}
