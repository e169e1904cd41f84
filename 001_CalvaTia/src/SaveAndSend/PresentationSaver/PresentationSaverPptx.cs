/*
 * Saves a PPTX copy of the active presentation, trimmed to the chosen slides, to a file picked in
 * a dialog or given up front. It can open the saved copy in PowerPoint afterwards.
 */
using System.Collections.Generic;
using Microsoft.Office.Core;
using CalvaTia.Common.Models;
using CalvaTia.SaveAndSend.Models;
using MelmeTor.IO;
using MelmeTor.Model;
using MelmeTor.Os;
using MelmeTor.UI;

namespace CalvaTia.SaveAndSend.PresentationSaver
{
    public class PresentationSaverPptx : IPresentationSaver
    {
        /// <summary>
        /// The dialog-driven default: no preset file name, and the copy is opened after saving.
        /// </summary>
        public PresentationSaverPptx(Container container)
            : this(container, null, true)
        {
        }

        public PresentationSaverPptx(Container container, string filename, bool openAfterSave)
        {
            Container = container;
            FileName = filename;
            OpenAfterSave = openAfterSave;
            // Fills the [Inject] PptApi property, which SaveAndOpen needs.
            Container.ResolveDependencies(this);
        }

        public void SavePresentation()
        {
            SaveAndOpen(new int[] { });
        }

        public virtual void SaveSelectedSlides()
        {
            SaveAndOpen(PresentationSaveUtils.SelectedSlides(Container));
        }

        public virtual void SaveCurrentSlide()
        {
            SaveAndOpen(PresentationSaveUtils.SelectedSlide(Container));
        }

        public virtual void SaveAndOpen(IEnumerable<int> slides)
        {
            var presentation = PptApi.Application.ActivePresentation;
            var fileDialogChooser = Container.Factory.Create<FileDialogChooser>();
            // A preset FileName skips the dialog entirely; otherwise an empty result means the
            // user cancelled.
            var file = FileName ?? fileDialogChooser.ChooseWritePPTX(PresentationSaveUtils.DefaultName(Container, slides), PresentationSaveUtils.DefaultDirectory(Container));
            if (!string.IsNullOrEmpty(file))
            {
                if (PresentationSaveUtils.FileExistsAndIsLocked(file))
                {
                    PresentationSaveUtils.ShowFileIsLockedMessage(Container, file);
                    return;
                }
                Container.SuppressCheckReminder();
                PresentationSaveUtils.SaveCopyAs(presentation, Container, slides, file);
                if (OpenAfterSave)
                    PptApi.Application.Presentations.Open(file, MsoTriState.msoFalse, MsoTriState.msoFalse);
            }
        }

        public Container Container { get; }

        public string FileName { get; set; }

        public bool OpenAfterSave { get; }

        [Inject] public PptApi.PptApi PptApi { get; set; }
    }
}
