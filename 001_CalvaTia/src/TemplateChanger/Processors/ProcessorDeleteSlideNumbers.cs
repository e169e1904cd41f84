/*
 * Deletes slide number placeholders from the shapes produced by a transformation. ProcessAfterCore
 * first checks that the presentation's master shapes contain a slide number placeholder, and only
 * then deletes each After shape that is one.
 */
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Model;

namespace CalvaTia.TemplateChanger.Processors
{
    /// <summary>
    /// Dieser Prozessor löscht alle Foliennummern.
    /// </summary>
    public class ProcessorDeleteSlideNumbers : ProcessorBase
    {
        public ProcessorDeleteSlideNumbers(Container container)
            : base(container)
        {
        }

        public static readonly string SLIDE_NUMBER_SIGN = "<#>";

        public override void ProcessAfterCore(IEnumerable<Transformation<IShape>> transformations)
        {
            // ToArray enumerates the input once, so FirstOrDefault, Presentation() and the later
            // Where all see the same shapes.
            var shapes = transformations.AfterNotNull().ToArray();
            var shape = shapes.FirstOrDefault();

            // An empty input leaves shape null, and the short-circuit means the master shapes are
            // then not consulted and nothing is deleted.
            if (shape.IsNotNull() && shapes.Presentation().MasterShapes.Any(a => a.IsSlideNumberPlaceholder()))
            {
                foreach (var s in shapes.Where(a => a.IsSlideNumberPlaceholder()))
                {
                    s.Delete();
                }
            }
        }


        private bool IsSlideNumberShape(IShape a)
        {
            return a.HasTextFrame && !a.TextFrame.Text.IsNullOrEmpty() && a.TextFrame.Text.Contains(SLIDE_NUMBER_SIGN);
        }

    }
}
