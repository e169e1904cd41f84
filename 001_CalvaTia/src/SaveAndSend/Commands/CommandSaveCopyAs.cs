/*
 * Saves a copy of the whole presentation, the selected slides or the current slide, using a saver
 * chosen by format. The constructor derives the label key and icon id from the range and format,
 * and loads the saver by name. It requires an active window context and resolves the injected
 * PptApi. On execute, only the Presentation range saves everything; every other range is decided
 * by the actual selection.
 */
namespace CalvaTia.SaveAndSend.Commands
{
    using System;
    using PptApi;
    using PptApi.Commands;
    using PptApi.Extensions;
    using CalvaTia;
    using MelmeTor.Application.Localization;
    using MelmeTor.Application.Resources;
    using MelmeTor.Model;
    using MelmeTor.Model.Commands;
    using CalvaTia.SaveAndSend.Models;
    using CalvaTia.SaveAndSend.PresentationSaver;
    using MelmeTor.Patterns;
    using MelmeTor.Serialization.Xml;

    public class CommandSaveCopyAs : CommandCustomBase
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="container">Container to associate with.</param>
        /// <param name="range">Range: Current, Selection or Complete presentation.</param>
        /// <param name="format">Format: PDF, PPTX, PPT or Images.</param>
        public CommandSaveCopyAs(Container container, PresentationRange range, PresentationFormat format)
            : base(container, new LocalizedText(string.Format("CommandSaveCopyAs.{0}.{1}.LocalizedLabel", range, format)), new IconId(string.Format("save-copy-as.{0}.icon", range)))
        {
            Range = range;

            // create saver
            Saver = Singleton<ClassLoader>.Instance.Create<IPresentationSaver>(
                typeof(IPresentationSaver).Name.Substring(1) + format,
                Container);
            ExecuteConditions = new []{new ActiveWindowContextCondition(Container)};
            // Runs last so that PptApi is filled in before ExecuteCore can use it.
            Container.ResolveDependencies(this);
        }

        protected override void ExecuteCore(object arg)
        {
            var app = PptApi.Application;
            switch (Range)
            {
                case PresentationRange.Presentation:
                    Saver.SavePresentation();
                    break;
                // Any range other than Presentation gets the same handling, so the choice between
                // current and selected slides comes from the live selection.
                default:
                    // In other views nothing is saved.
                    if (app.IsSlideViewActive() || app.IsSlideSelectionView() || app.IsSlideSorterView())
                    {
                        // A slide selection of two or more saves those slides. One slide or a
                        // non-slide selection saves the current slide.
                        if (app.ActiveWindow.Selection.Type == Microsoft.Office.Interop.PowerPoint.PpSelectionType.ppSelectionSlides && app.ActiveWindow.Selection.SlideRange.Count > 1)
                        {
                            Saver.SaveSelectedSlides();
                        }
                        else
                        {
                            Saver.SaveCurrentSlide();
                        }
                    }
                    break;
            }
        }

        public PresentationRange Range { get; private set; }

        public IPresentationSaver Saver { get; private set; }

        [Inject]
        public PptApi PptApi { get; set; }
    }
}
