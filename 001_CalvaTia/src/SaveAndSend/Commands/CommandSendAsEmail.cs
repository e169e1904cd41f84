/*
 * Sends the whole presentation, the selected slides or the current slide by email, through an
 * emailer chosen by format. The constructor derives the label key from the SEND_AS_EMAIL command
 * path, range and format, uses one icon for every variant and loads the emailer by name. The
 * command can execute only while WindowManagement reports an active window context. On execute,
 * only the Presentation range sends everything; every other range is decided by the actual
 * selection.
 */
namespace CalvaTia.SaveAndSend.Commands
{
    using System;
    using PptApi;
    using PptApi.Extensions;
    using CalvaTia;
    using MelmeTor;
    using MelmeTor.Application.Localization;
    using MelmeTor.Application.Resources;
    using MelmeTor.Model;
    using MelmeTor.Model.Commands;
    using CalvaTia.SaveAndSend.Models;
    using CalvaTia.SaveAndSend.PresentationEmailer;
    using MelmeTor.Patterns;
    using MelmeTor.Serialization.Xml;
    using WindowManagement;

    public class CommandSendAsEmail : CommandCustomBase
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="container">Container to associate with.</param>
        /// <param name="range">Range: Current, Selection or Complete presentation.</param>
        /// <param name="format">Format: PDF, PPTX, PPT or Images.</param>
        public CommandSendAsEmail(Container container, PresentationRange range, PresentationFormat format)
            : base(container, new LocalizedText(string.Format("{0}.{1}.{2}.LocalizedLabel", CommandPath.SEND_AS_EMAIL, range, format)), new IconId(CommandPath.SEND_AS_EMAIL + ".icon"))
        {
            Range = range;

            // create emailer
            Emailer = Singleton<ClassLoader>.Instance.Create<IPresentationEmailer>(
                typeof(IPresentationEmailer).Name.Substring(1) + format,
                Container);
        }

        protected override bool CanExecuteCore(object parameter)
        {
            // Checked through WindowManagement instead of execute conditions. With no active
            // window context the command stays disabled.
            return Utils.IsNotNull(Container.ComponentByType<WindowManagement>().ActiveWindowContext);
        }

        protected override void ExecuteCore(object arg)
        {
            // Looked up from the container on each call, since this command has no injected
            // PptApi.
            var app = Container.ComponentByType<PptApi>().Application;
            switch (Range)
            {
                case PresentationRange.Presentation:
                    Emailer.SendPresentation();
                    break;
                // Any range other than Presentation lands here, so the live selection decides
                // between selected and current slides.
                default:
                    // Outside these views nothing is sent.
                    if (app.IsSlideViewActive() || app.IsSlideSelectionView() || app.IsSlideSorterView())
                    {
                        // Two or more selected slides are sent together. Otherwise only the
                        // current slide is sent.
                        if (app.ActiveWindow.Selection.Type == Microsoft.Office.Interop.PowerPoint.PpSelectionType.ppSelectionSlides && app.ActiveWindow.Selection.SlideRange.Count > 1)
                        {
                            Emailer.SendSelectedSlides();
                        }
                        else
                        {
                            Emailer.SendCurrentSlide();
                        }
                    }
                    break;
            }
        }

        public PresentationRange Range { get; private set; }

        public IPresentationEmailer Emailer { get; private set; }
    }
}
