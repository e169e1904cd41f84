using System.Linq;
using CalvaTia.Common.Interfaces;
using MelmeTor.Model;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.Proofing.Rules
{
    public partial class RuleSlideNumberMissing
    {
        /// <summary>
        /// The slide-number placeholder on the lowest-numbered slide, or null when no slide has one.
        /// </summary>
        private static IShape GetFirstPlaceholder(IPresentation presentation)
        {
            return presentation.SlideShapes
                .Where(s => s.ShapeType == MsoShapeType.msoPlaceholder && s.PlaceholderType == PpPlaceholderType.ppPlaceholderSlideNumber)
                .OrderBy(s => s.SlideNumber.Index)
                .FirstOrDefault();
        }
    }

    /// <summary>
    /// The same check for slides that carry a slide number where none is expected; its messages
    /// are keyed by its own name.
    /// </summary>
    public class RuleSlideShapesEndingMissing : RuleSlideNumberMissing
    {
        public RuleSlideShapesEndingMissing(Container container)
            : base(container)
        {
        }
    }
}
