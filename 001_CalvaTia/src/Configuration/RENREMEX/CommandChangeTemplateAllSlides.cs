/*
 * Switches the active presentation to one named design and gives each slide a named layout.
 * ExecuteCore runs the steps in a fixed order: create a template-changer document for the active
 * window, ensure the design is present (loading it from a library file when missing), choose a
 * layout for each slide, apply both, then finalize. Every step works on the same
 * TemplateChangerDocument, so each one relies on the values left there by the step before it. The
 * virtual steps are where a derived command can narrow the work.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Library;
using CalvaTia.Library.Commands;
using CalvaTia.Library.Index;
using CalvaTia.Library.Models;
using CalvaTia.PptApi;
using CalvaTia.TemplateChanger.Commands;
using CalvaTia.TemplateChanger.Models;
using CalvaTia.TemplateChanger.Processors;
using CalvaTia.WindowManagement;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.Configuration.RENREMEX
{
    public class CommandChangeTemplateAllSlides : CommandCustomBase
    {
        public CommandChangeTemplateAllSlides(Container container, IEnumerable<string> fileNames, IEnumerable<string> templateNames, IEnumerable<string> layoutNames, IconId icon)
            : base(container, icon)
        {
            // All three lists need at least one entry, because the error messages later read
            // First() from each of them.
            ThrowUtils.ThrowIfTrue<ArgumentException>(fileNames.None(), "fileNames");
            ThrowUtils.ThrowIfTrue<ArgumentException>(templateNames.None(), "templateNames");
            ThrowUtils.ThrowIfTrue<ArgumentException>(layoutNames.None(), "layoutNames");
            // Resolved here so that the [Inject] properties are in place before the execute steps
            // read them.
            Container.ResolveDependencies(this);
            FileNames = fileNames;
            TemplateNames = templateNames;
            LayoutNames = layoutNames;
            BulletRemover = new BulletRemover();
        }

        protected override bool CanExecuteCore(object parameter)
        {
            // The command is offered only while an active window context exists, since the
            // template-changer document is built for that window.
            return WindowManagement.ActiveWindowContext.IsNotNull();
        }

        protected override void ExecuteCore(object value)
        {
            // The order matters. LoadTemplate sets Design.Value, which ApplyTemplateAndLayout
            // later reads as Design.ValueStr, and LoadSlides sets each Layout.ValueStr before it
            // is applied.
            var doc = CreateNewTemplateChangerDocument();
            LoadTemplate(doc);
            LoadSlides(doc);
            ApplyTemplateAndLayout(doc);
            DeleteUnusedTemplates(doc);
        }

        /// <summary>
        /// Create a new template changer document.
        /// </summary>
        public virtual TemplateChangerDocument CreateNewTemplateChangerDocument()
        {
            var templateChangerDocument = Container.Factory.Create<TemplateChangerDocument>(Container, Container.ComponentByType<WindowManagement.WindowManagement>().ActiveWindowContext);
            Container.ResolveDependencies(templateChangerDocument);

            templateChangerDocument.ProcessorRoot.AddOrReplaceNodeRange(ProcessorNode.LoadProcessors(Container, "Common"));

            templateChangerDocument.Design.Update();

            return templateChangerDocument;
        }

        private void LoadTemplate(TemplateChangerDocument templateChangerDocument)
        {
            // A result of -1 means no design name equals any entry of TemplateNames.
            var indexOf = GetTemplateIndexInDocument(templateChangerDocument);
            //if the template is not loaded, load it from library
            if (indexOf == -1)
            {
                var source = LoadSourceFile();
                templateChangerDocument.Design.LoadDesigns(source);
                // Bullets are removed only when the design had to be loaded. A design that is
                // already present is used as it is.
                BulletRemover.RemoveBulletsFromTemplate(templateChangerDocument.WindowContext.Presentation);
            }
            //the template must be there now
            indexOf = GetTemplateIndexInDocument(templateChangerDocument);
            ThrowUtils.ThrowIfFalse<KeyNotFoundException>(indexOf != -1, "Could not load the template {0} from file {1}.", TemplateNames.First(), FileNames.First());
            templateChangerDocument.Design.Value = indexOf;
        }

        private int GetTemplateIndexInDocument(TemplateChangerDocument templateChangerDocument)
        {
            // Returns the position of the first design whose name matches one of TemplateNames.
            // For example, it returns 0 when the first design is f_custom_panel_3x3_lnd.
            return templateChangerDocument.Design.Items.IndexOf(IsTemplateMatching);
        }

        private Presentation LoadSourceFile()
        {
            // Takes the first file name whose index search yields a non-null entry. When no name
            // resolves, the next line throws FileNotFoundException.
            var indexEntry = FileNames.Select(FileNameToIndexEntry).FirstNotNullOrDefault();
            ThrowUtils.ThrowIfNull<FileNotFoundException>(indexEntry, "{0} could not be found in any index.", FileNames.First());
            return Library.Parts.RequestPresentation(new PartPath(indexEntry));
        }


        /// <summary>
        /// The file name is located in the index and an IndexEntry is returned.
        /// </summary>
        private IndexEntry FileNameToIndexEntry(string fileName)
        {
            return Container.Factory.Create<IndexEntryResolverSearch>(Container, fileName, string.Empty).Resolve();
        }

        private bool IsTemplateMatching(string templateName)
        {
            // Uses an exact, case-sensitive string match against each template name.
            return TemplateNames.Any(x => x.Equals(templateName));
        }

        /// <summary>
        /// Choose the matching layout for all the slides.
        /// </summary>
        private void LoadSlides(TemplateChangerDocument templateChangerDocument)
        {
            foreach (var slideWork in templateChangerDocument.Slides.ChildrenOfType<SlideWork>())
            {
                // Picks the first entry in LayoutNames order that the slide's layout list reports
                // as a matching end. For example, a slide whose list offers only the f_custom
                // layouts gets the second entry.
                var firstOrDefault = LayoutNames.FirstOrDefault(slideWork.Layout.ModelList.IsMatchingEnd);
                // A single slide without a matching layout stops the whole command before anything
                // has been applied.
                ThrowUtils.ThrowIfNull<KeyNotFoundException>(firstOrDefault, "The layout {0} was not found in template {1}.", LayoutNames.First(), TemplateNames.First());

                slideWork.Layout.ValueStr = firstOrDefault;
            }
        }

        /// <summary>
        /// Apply template and layout to all slides.
        /// </summary>
        public virtual void ApplyTemplateAndLayout(TemplateChangerDocument templateChangerDocument)
        {
            foreach (var slideWork in templateChangerDocument.Slides.ChildrenOfType<SlideWork>())
            {
                // Every slide gets the design chosen in LoadTemplate, together with its own layout
                // from LoadSlides.
                templateChangerDocument.Apply(slideWork, templateChangerDocument.Design.ValueStr, slideWork.Layout.ValueStr);
            }
        }

        /// <summary>
        /// Removes all templates from the prsentation except one.
        /// </summary>
        public virtual void DeleteUnusedTemplates(TemplateChangerDocument templateChangerDocument)
        {
            var commandFinalize = Container.Factory.Create<CommandFinalize>(Container, templateChangerDocument);
            // Turned off so that the finalize step runs without showing its own messages partway
            // through this command.
            commandFinalize.IsShowingMessages = false;
            commandFinalize.Execute(null);
        }

        public System.Collections.Generic.IEnumerable<string> FileNames { get; set; }
        public System.Collections.Generic.IEnumerable<string> TemplateNames { get; set; }
        public System.Collections.Generic.IEnumerable<string> LayoutNames { get; set; }
        [Inject]
        public PptApi.PptApi PptApi { get; set; }
        [Inject]
        public WindowManagement.WindowManagement WindowManagement { get; set; }
        [Inject]
        public Library.Library Library { get; set; }
        /// <summary>
        /// Created in the constructor rather than injected. It is used only when a design has to be
        /// loaded from a file.
        /// </summary>
        public BulletRemover BulletRemover { get; set; }
    }
}
