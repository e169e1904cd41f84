/*
 * Loads the designs of one library presentation into the template changer document and shows that
 * document in the big pane. Only the first of the given entries is used, and the constructor
 * throws if entries is empty.
 */
using System.Collections.Generic;
using System.Linq;

using CalvaTia.Library.Index;
using CalvaTia.Library.Models;
using CalvaTia.TemplateChanger.Models;
using CalvaTia.WindowManagement;
using CalvaTia.WindowManagement.Models;

using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

using Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.Library.Commands
{
    public class CommandApplyTemplateDesign : CommandCustomBase
    {
        public IndexEntry IndexEntry { get; set; }

        public CommandApplyTemplateDesign(Container container, IEnumerable<IndexEntry> entries) :
            base(container)
        {
            this.IndexEntry = entries.First();
        }

        protected override void ExecuteCore(object value)
        {
            TemplateChangerDocument templateChangerDocument = base.Container.ComponentByType<TemplateChangerDocument>();
            // The presentation is requested from the library's parts by the entry's path.
            Presentation libraryPresentation = base.Container.ComponentByType<Library>().Parts.RequestPresentation(new PartPath(this.IndexEntry));
            templateChangerDocument.Design.LoadDesigns(libraryPresentation);
            // The name is read before ShowView so that it can be restored once the view has been
            // shown.
            var designName = templateChangerDocument.Design.ValueStr;
            base.Container.ComponentByType<WindowManagement.WindowManagement>().ShowView(PaneSize.Big, templateChangerDocument);
            // Showing the view resets the chooser, so the copy of the library presentation's first
            // design that LoadDesigns selected is preselected again.
            templateChangerDocument.Design.ValueStr = designName;
        }
    }
}
