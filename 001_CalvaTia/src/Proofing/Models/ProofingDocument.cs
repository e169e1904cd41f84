using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.Common.Runtime;
using CalvaTia.Proofing.Commands;
using CalvaTia.Proofing.Nodes;
using CalvaTia.Proofing.Runtime;
using CalvaTia.Settings.Models;
using CalvaTia.WindowManagement.Models;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using MelmeTor.Patterns.Filtering;

namespace CalvaTia.Proofing.Models
{
    /// <summary>
    /// The proofing pane's document of one window: the wrapped input of the last check, the
    /// warnings tree it produced and the core whose worker runs the check job.
    /// </summary>
    public class ProofingDocument : ComponentDocument, IProcessingCoreProvider
    {
        public ProofingDocument(Container container, Container parent)
            : base(container, parent as WindowContext)
        {
            Core = new CheckCore(container, WindowContext);
            RootInput = new PresentationWrapper(container);
            RootOutput = new RootNode(container);
        }

        public Proofing Proofing { get; set; }

        public ProcessingCore Core { get; private set; }

        public PresentationWrapper RootInput { get; private set; }

        public RootNode RootOutput { get; private set; }

        public override void Init()
        {
            base.Init();
            InitCommands();
        }

        /// <summary>
        /// The ribbon commands find the document's commands by their type names; the refresh
        /// command finds a full check under the id "checkAllSlides".
        /// </summary>
        public override void InitCommands()
        {
            base.InitCommands();
            // Through the container's factory, so the trial limits registered for these types attach.
            Commands.Add(Container.Factory.Create<CommandCheckAllSlides>(WindowContext));
            Commands.Add(Container.Factory.Create<CommandCheckSelectedSlides>(WindowContext));
            Commands.Add(Container.Factory.Create<CommandClearAndRefresh>(Container, this));
            var refreshCheck = Container.Factory.Create<CommandCheckAllSlides>(WindowContext);
            refreshCheck.Title = new LocalizedText("checkAllSlides");
            Commands.Add(refreshCheck);
        }

        /// <summary>
        /// Starts the check job on the worker for the window's presentation; a null filter checks
        /// every slide. The rule set and the settings come from the Proofing component.
        /// </summary>
        public void Check(ISequenceFilter<Slide> slideFilter)
        {
            var proofing = Proofing ?? Container.ComponentByType<Proofing>();
            var settings = proofing.Settings.IsNotNull() ? proofing.Settings.All().ToArray() : null;
            var presentation = WindowContext.IsNotNull() ? WindowContext.Presentation : null;
            var context = new CheckContext(Container, Core, proofing.RuleSet, presentation, RootInput, RootOutput, slideFilter, settings);
            Core.Worker.Start(Core.MainJob, context, LocalizedText.Empty);
        }
    }
}
