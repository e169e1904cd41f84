/*
 * Starts publishing in one mode, either the whole presentation or the selected slides. Execution
 * first stores the mode on the publish document. It then either runs the publish command directly
 * or goes through the toggle command for the same mode, and that toggle's checked state decides
 * whether defaults are reset or the toggle is executed. WindowManagement is injected by
 * ResolveDependencies in the constructor and must be set before a presentation publish reads the
 * active window.
 */
namespace CalvaTia.Library.Commands
{
    using System.Linq;
    using CalvaTia.Library.Models;
    using PptApi.Commands;
    using PptApi.Extensions;
    using MelmeTor;
    using MelmeTor.Application.Localization;
    using MelmeTor.Extensions;
    using Microsoft.Office.Interop.PowerPoint;
    using MelmeTor.Model;
    using MelmeTor.Model.Commands;
    using WindowManagement;

    public class CommandShowOrPublish : CommandCustomBase
    {
        private WindowManagement m_windowManagement;
        private readonly PublishMode m_publishMode;

        public CommandShowOrPublish(Container container, PublishMode publishMode)
            : base(container, new LocalizedText("CommandShowOrPublish" + publishMode), new IconId(publishMode == PublishMode.Presentation ? 1580189951 : 1580191249))
        {
            m_publishMode = publishMode;

            // Every mode needs an active window context; selected-slides mode also needs the slide
            // view, which is appended below.
            ExecuteConditions = new ActiveWindowContextCondition(Container).ToScalarArray<IExecuteCondition>();

            if (publishMode == PublishMode.SelectedSlides) {
                ExecuteConditions = ExecuteConditions.Concat(new IsInSlideViewCondition(container).ToScalarArray()).ToArray();
            }

            Container.ResolveDependencies(this);
        }

        protected override void ExecuteCore(object value)
        {
            var publishDocument = Container.ComponentByType<PublishDocument>();

            publishDocument.PublishMode.Value = PublishMode;

            // Any other mode only sets the document's mode and does nothing more.
            if (PublishMode == PublishMode.Presentation) {
                PerformPublishProcessForPresentation(publishDocument);
            }
            else if (PublishMode == PublishMode.SelectedSlides) {
                PerformPublishProcessForSelectedSlides();
            }
        }

        private void PerformPublishProcessForSelectedSlides()
        {
            var commandTogglePublish = GetCommandToggleForCurrentPublishMode();
            // A toggle that is already checked only has its defaults reset and is not executed
            // again. An unchecked toggle resets its own defaults before it executes.
            if (commandTogglePublish.IsChecked) {
                commandTogglePublish.SetDefaults();
            }
            else {
                commandTogglePublish.Execute(null);
            }
        }

        private void PerformPublishProcessForPresentation(PublishDocument publishDocument)
        {
            var libraryPart = WindowManagement.ActiveWindowContext.Presentation.TryGetLibraryPart(Container);
            // A presentation that belongs to the library is published at once, with the publish
            // type taken from its library part. Any other presentation executes the publish toggle
            // for this mode instead.
            if (libraryPart.IsNotNull())
            {
                publishDocument.PublishTypeFromLibraryPart(libraryPart);

                Container.CommandByType<CommandPublish>().Execute(null);
            }
            else {
                GetCommandToggleForCurrentPublishMode().Execute(null);
            }
        }

        private CommandTogglePublish GetCommandToggleForCurrentPublishMode()
        {
            // First throws InvalidOperationException if no registered toggle has this mode.
            return Container.CommandsByType<CommandTogglePublish>().First(x => x.PublishMode == PublishMode);
        }

        [Inject]
        public WindowManagement WindowManagement
        {
            get
            {
                return m_windowManagement;
            }

            set
            {
                m_windowManagement = value;
            }
        }

        public PublishMode PublishMode
        {
            get
            {
                return m_publishMode;
            }
        }
    }
}
