/*
 * Limits the template change to the slides selected in PowerPoint. All the other steps run as in
 * the base command, and only the apply step is replaced.
 */
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.TemplateChanger.Models;
using MelmeTor.Model;

namespace CalvaTia.Configuration.RENREMEX
{
    public class CommandChangeTemplateSelectedSlides : CommandChangeTemplateAllSlides
    {
        public CommandChangeTemplateSelectedSlides(Container container, string[] fileNames, string[] templateNames, string[] layoutNames, IconId iconId)
            : base(container, fileNames, templateNames, layoutNames, iconId)
        {
        }

        public override void ApplyTemplateAndLayout(TemplateChangerDocument templateChangerDocument)
        {
            var selectedSlides = PptApi.SelectedSlides().ToArray();
            // Matches slides by comparing PowerPoint's SlideID with the work item's Id. LoadSlides
            // has already checked every slide, so an unselected slide with no matching layout
            // still stops the command.
            foreach (var slideWork in templateChangerDocument.Slides.ChildrenOfType<SlideWork>().Where(slideWork => selectedSlides.Any(s => s.SlideID.Equals(slideWork.Id.Value))))
            {
                templateChangerDocument.Apply(slideWork, templateChangerDocument.Design.ValueStr, slideWork.Layout.ValueStr);
            }
        }
    }
}
