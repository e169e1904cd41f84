using System;
using System.IO;
using CalvaTia.Library.Models;
using CalvaTia.PptApi.Extensions;
using MelmeTor.Model;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.Library.Index
{
    /// <summary>
    /// Inserting the slide of an index entry: a local copy of the part's presentation that holds
    /// only that slide, pasted into the active presentation.
    /// </summary>
    public static class IndexEntryPresentationExtensions
    {
        /// <summary>
        /// The 1-based index of the entry's slide; throws for an entry without a slide.
        /// </summary>
        public static int ToSlideIndex(this IndexEntry entry)
        {
            if (entry.SlideIndex < 1)
                throw new ArgumentOutOfRangeException(nameof(entry), entry.SlideIndex, "The index entry names no slide.");
            return entry.SlideIndex;
        }

        /// <summary>
        /// A temporary copy (no window) of the entry's part presentation in which only the entry's
        /// slide is left; CopyAndPaste closes and deletes it.
        /// </summary>
        public static Presentation ToPresentation(this IndexEntry entry, Container container)
        {
            var source = container.ComponentByType<Library>().Parts.RequestPresentation(new PartPath(entry));
            var file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + System.IO.Path.GetExtension(source.FullName));
            source.SaveCopyAs(file);
            var copy = source.Application.Presentations.Open(file, MsoTriState.msoFalse, MsoTriState.msoFalse, MsoTriState.msoFalse);
            var keep = entry.ToSlideIndex();
            for (var i = copy.Slides.Count; i >= 1; i--)
                if (i != keep)
                    copy.Slides[i].Delete();
            return copy;
        }

        /// <summary>
        /// Pastes the slides of the local copy into the active presentation at slideIndex (with
        /// the source formatting when asked, else with the target's design), then closes and
        /// deletes the copy.
        /// </summary>
        public static void CopyAndPaste(this Presentation localCopy, DocObj<int> slideIndex, bool isKeepingSourceFormatting)
        {
            var application = localCopy.Application;
            var destination = application.ActivePresentation;
            var file = localCopy.FullName;
            localCopy.Slides.Range().Copy();
            if (isKeepingSourceFormatting)
            {
                // The built-in command pastes behind the selected slide.
                if (slideIndex.Value > 1)
                    destination.Slides[slideIndex.Value - 1].Select();
                application.PasteKeepSourceFormatting();
            }
            else
                destination.Slides.Paste(slideIndex.Value);
            localCopy.Close();
            if (File.Exists(file))
                File.Delete(file);
        }
    }
}
