/*
 * Sends the active presentation, its selected slides or its current slide by e-mail, either as a
 * PDF or as a PPTX copy. Each command builds a caption for the chosen slides with
 * PresentationSaveUtils.Details and writes the file into a TmpFile named after the presentation.
 * It then passes the caption and file to CreateMessageDialog in the base class. The PDF variant
 * exports through PowerPoint's print ranges, while the PPTX variant hands explicit slide indices
 * to PresentationSaveUtils.SaveCopyAs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Office.Interop.PowerPoint;
using MelmeTor.Application.Deployment;
using MelmeTor.Application.Localization;
using MelmeTor.IO;
using MelmeTor.Logging;
using MelmeTor.Model;
using MelmeTor.Os;
using CalvaTia.Common.Models;
using CalvaTia.PptApi.Extensions;
using CalvaTia.SaveAndSend.Models;
using w = MelmeTor.w;

namespace CalvaTia.SaveAndSend.PresentationEmailer
{
    /// <summary>
    /// Base for the e-mail commands: the subclass writes a temp copy, then this class hands it to
    /// the system's mail program.
    /// </summary>
    public abstract class BasePresentationEmailer : IPresentationEmailer
    {
        #region Constructors
        protected BasePresentationEmailer(Container container)
        {
            Container = container;
        }

        #endregion

        #region Implementation of IPresentationEmailer
        public abstract void SendPresentation();

        public abstract void SendSelectedSlides();

        public abstract void SendCurrentSlide();
        #endregion

        #region Methods
        protected void CreateMessageDialog(string selectionDescription, FileInfo file)
        {
            // The title is the file name, with the caption on a second line when there is one,
            // e.g. Deck.pptx, then Subslide 3.
            var title = file.Name;
            if (!string.IsNullOrEmpty(selectionDescription))
                title += $"\n{selectionDescription}";

            // The system's mail program, as Support's mail: no recipient, the title as subject, the file's path in the body.
            new MelmeTor.Web.SendMapiEmail(new MelmeTor.Web.MailRecipient[0], title, null, new[] { new MelmeTor.Web.MailAttachment(file.FullName) }).ShowDialog();
        }

        private static string CliArgument(string text)
        {
            if (string.IsNullOrEmpty(text))
                return w.UnicodeEmpty;
            return @"""" + text.Replace(@"""", w.UnicodeEmpty) + @"""";
        }

        #endregion

        #region Properties
        protected Container Container { get; set; }
        #endregion
    }

    public class PresentationEmailerPdf : BasePresentationEmailer
    {
        #region Constructors
        public PresentationEmailerPdf(Container container)
            : base(container)
        {
        }
        #endregion

        #region Implementation of IPresentationEmailer
        public override void SendPresentation()
        {
            DoSendPresentation(PpPrintRangeType.ppPrintAll, LocalizedText.Empty);
        }

        public override void SendSelectedSlides()
        {
            // The indices only feed the caption; the exported pages come from ppPrintSelection.
            DoSendPresentation(PpPrintRangeType.ppPrintSelection, PresentationSaveUtils.Details(PresentationSaveUtils.SelectedSlides(Container)));
        }

        public override void SendCurrentSlide()
        {
            DoSendPresentation(PpPrintRangeType.ppPrintCurrent, PresentationSaveUtils.Details(PresentationSaveUtils.SelectedSlide(Container)));
        }

        private void DoSendPresentation(PpPrintRangeType range, LocalizedText selectionDescription)
        {
            // A presentation named Deck gives Deck (only copy).pdf.
            const string suffix = " (only copy)";
            var activePresentation = Container.ComponentByType<PptApi.PptApi>().Application.ActivePresentation;
            var name = activePresentation.NameWithoutPptExtensions() + suffix + ".pdf";
            var tmpFile = new TmpFile(Container, name);
            PresentationSaveUtils.SaveCopyAsPdf(activePresentation, range, tmpFile.File.File.FullName);

            CreateMessageDialog(selectionDescription.ToString(), tmpFile.File.File);
        }
        #endregion
    }

    public class PresentationEmailerPptx : BasePresentationEmailer
    {
        #region Constructors
        public PresentationEmailerPptx(Container container)
            : base(container)
        {
            // Runs after the base constructor has set Container, and fills the [Inject] PptApi
            // property that DoSendPresentation reads.
            Container.ResolveDependencies(this);
        }
        #endregion

        #region Properties
        [Inject] public PptApi.PptApi PptApi { get; set; }
        #endregion

        #region Implementation of IPresentationEmailer
        public override void SendPresentation()
        {
            // An empty list makes SaveCopyAs keep every slide.
            DoSendPresentation(new int[] { });
        }

        public override void SendSelectedSlides()
        {
            DoSendPresentation(PresentationSaveUtils.SelectedSlides(Container));
        }

        public override void SendCurrentSlide()
        {
            DoSendPresentation(PresentationSaveUtils.SelectedSlide(Container));
        }

        private void DoSendPresentation(IEnumerable<int> slides)
        {
            var activePresentation = PptApi.Application.ActivePresentation;
            var orgName = activePresentation.NameWithoutPptExtensions();
            // The temp file is named from the presentation's name passed through
            // FileUtils.AddPptExtensionIfNeeeded, so the attachment carries that name.
            var tmpFile = new TmpFile(Container, FileUtils.AddPptExtensionIfNeeeded(orgName));

            var detailsSlides = PresentationSaveUtils.Details(slides);

            // Called before the copy is written, in the same order as in PresentationSaverPptx.
            Container.SuppressCheckReminder();
            PresentationSaveUtils.SaveCopyAs(activePresentation, Container, slides, tmpFile.File.File.FullName);
            CreateMessageDialog(detailsSlides.ToString(), tmpFile.File.File);
        }

        #endregion
    }
}
