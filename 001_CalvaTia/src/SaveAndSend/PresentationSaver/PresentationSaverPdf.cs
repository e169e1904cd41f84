/*
 * Saves the active presentation, its selection or its current slide as a PDF whose path is chosen
 * in a save dialog, then opens that PDF through ProcessStarter.RunSafe.
 */
using System.Collections.Generic;
using Microsoft.Office.Interop.PowerPoint;
using MelmeTor.Model;
using MelmeTor.Os;
using MelmeTor.UI;
using CalvaTia.SaveAndSend.Models;

namespace CalvaTia.SaveAndSend.PresentationSaver
{
    public class PresentationSaverPdf : IPresentationSaver
    {
        public PresentationSaverPdf(Container container)
        {
            Container = container;
        }

        public void SavePresentation()
        {
            // Empty indices give a default name without a slide suffix.
            SaveAndOpen(new int[] { }, PpPrintRangeType.ppPrintAll);
        }

        public void SaveSelectedSlides()
        {
            SaveAndOpen(PresentationSaveUtils.SelectedSlides(Container), PpPrintRangeType.ppPrintSelection);
        }

        public void SaveCurrentSlide()
        {
            SaveAndOpen(PresentationSaveUtils.SelectedSlide(Container), PpPrintRangeType.ppPrintCurrent);
        }

        /// <summary>
        /// The slide indices only shape the dialog's default name; the exported pages come from
        /// printRange. An empty dialog result means the user cancelled and nothing happens, and a
        /// target locked by another program gets a message instead of an export.
        /// </summary>
        public virtual void SaveAndOpen(IEnumerable<int> slides, PpPrintRangeType printRange)
        {
            var presentation = Container.ComponentByType<PptApi.PptApi>().Application.ActivePresentation;
            var fileDialogChooser = Container.Factory.Create<FileDialogChooser>();
            var file = fileDialogChooser.ChooseWritePDF(PresentationSaveUtils.DefaultName(Container, slides), PresentationSaveUtils.DefaultDirectory(Container));
            if (!string.IsNullOrEmpty(file))
            {
                if (PresentationSaveUtils.FileExistsAndIsLocked(file))
                {
                    PresentationSaveUtils.ShowFileIsLockedMessage(Container, file);
                    return;
                }
                PresentationSaveUtils.SaveCopyAsPdf(presentation, printRange, file);
                var processStarter = Container.Factory.Create<ProcessStarter>();
                processStarter.RunSafe(file);
            }
        }

        public Container Container { get; }
    }
}
