/*
 * Helpers behind the save and e-mail commands, all working on PowerPoint's active presentation
 * reached through the container's PptApi component. DefaultName and DefaultDirectory seed the save
 * dialog, SelectedSlides and SelectedSlide turn the window's selection into slide indices, and
 * Details turns those indices into a caption. SaveCopyAs writes a PPTX through a temp file and
 * trims it to the given slides, while SaveCopyAsPdf exports through PowerPoint's own print ranges.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CalvaTia.Common.Models;
using CalvaTia.Library.Models;
using CalvaTia.PptApi;
using CalvaTia.PptApi.Extensions;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.IO;
using MelmeTor.Logging;
using MelmeTor.Model;
using MelmeTor.UI;
using MelmeTor.UI.ViewManager;
using Office = Microsoft.Office.Core;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using w = MelmeTor.w;

namespace CalvaTia.SaveAndSend.Models
{
    public static class PresentationSaveUtils
    {
        #region Fields
        /// <summary>
        /// Static and writable, so it holds for every caller; when false, SaveCopyAs deletes slides
        /// but keeps the copy's sections.
        /// </summary>
        public static bool SupportsSections = true;
        #endregion
        
        #region Methods
        public static string DefaultName(Container container, IEnumerable<int> slides)
        {
            const string sep = w._;
            var activePresentation = container.ComponentByType<PptApi.PptApi>().Application.ActivePresentation;
            var name = activePresentation.NameWithoutPptExtensions();
            // Only a non-empty selection adds a suffix: with slides {3}, a presentation named Deck
            // gives Deck, then the w._ separator, then the Subslide 3 caption from Details.
            if (slides.Any())
            {
                var details = Details(slides);
                name += $@"{sep}{details}";
            }
            return name;
        }

        public static string DefaultDirectory(Container container)
        {
            // The full path goes through NetworkPathConverter.UnifyFile before its folder is
            // taken; any failure is logged and yields an empty string, which callers pass to the
            // dialog as its start folder.
            try
            {
                var presentation = container.ComponentByType<PptApi.PptApi>().Application.ActivePresentation;
                var file = presentation.FullName;
                var fileUtils = container.Factory.Create<NetworkPathConverter>(container);
                var mappedFile = fileUtils.UnifyFile(file);
                return Path.GetDirectoryName(mappedFile.FullName);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                return string.Empty;
            }
        }

        public static IEnumerable<int> SelectedSlides(this Container container)
        {
            return container.ComponentByType<PptApi.PptApi>().SelectedSlides().Select(a => a.SlideIndex);
        }

        public static IEnumerable<int> SelectedSlide(this Container container)
        {
            return container.ComponentByType<PptApi.PptApi>().Application.ActiveWindow.SelectedSlideIndex().ToScalarArray();
        }

        public static void SaveCopyAs(this PowerPoint.Presentation presentation, Container container, IEnumerable<int> slideIndices, string file)
        {
            // The open presentation is never trimmed: a full copy goes to a temp file, slides and
            // sections are deleted there, and only then is the result copied over the target with
            // overwrite on. An empty slideIndices keeps every slide.
            using (var tempFile = new TmpFileName())
            {
                presentation.SaveCopyAs(tempFile.File.FullName, PowerPoint.PpSaveAsFileType.ppSaveAsOpenXMLPresentation);
                if (slideIndices.Any())
                {
                    using (var tempPresentation = new PresentationDisposable(presentation.Application, tempFile.File.FullName))
                    {
                        DeleteAllSlidesExceptSelected(tempPresentation.Presentation, slideIndices);
                        if (SupportsSections)
                            DeleteSections(tempPresentation.Presentation);
                        tempPresentation.Presentation.Save();
                    }
                }
                var fileUtils = container.Factory.Create<IFileUtils>();
                fileUtils.Copy(tempFile.File, new FileInfo(file), true);
            }
        }

        public static void DeleteAllSlidesExceptSelected(PowerPoint.Presentation presentation, IEnumerable<int> selectedIndices)
        {
            var allSlideIndices = presentation.Slides.Cast<PowerPoint.Slide>().Select(a => a.SlideIndex).ToArray();
            // Indices are read before anything is deleted and are removed in one Range call, so
            // none shift midway; with 5 slides and {2,4} selected, slides 1, 3 and 5 go. A
            // selection at least as large as the deck deletes nothing.
            if (allSlideIndices.Count() > selectedIndices.Count())
            {
                var exceptIndices = allSlideIndices.Except(selectedIndices).ToArray();
                presentation.Slides.Range(exceptIndices).Delete();
            }
        }

        public static void DeleteSections(PowerPoint.Presentation presentation)
        {
            // Runs from the last section down so the remaining indices keep their numbers; the
            // false argument keeps each section's slides.
            for (var i = presentation.SectionProperties.Count; i > 0; --i)
                presentation.SectionProperties.Delete(i, false);
        }

        public static void SaveCopyAsPdf(this PowerPoint.Presentation presentation, PowerPoint.PpPrintRangeType range, string file)
        {
            // The slides that go out are picked by range from PowerPoint's selection or window,
            // not by indices; hidden slides are included.
            presentation.ExportAsFixedFormat(file, PowerPoint.PpFixedFormatType.ppFixedFormatTypePDF, PowerPoint.PpFixedFormatIntent.ppFixedFormatIntentPrint,
                Office.MsoTriState.msoFalse, PowerPoint.PpPrintHandoutOrder.ppPrintHandoutVerticalFirst, PowerPoint.PpPrintOutputType.ppPrintOutputSlides, Office.MsoTriState.msoTrue, null, range, string.Empty);
        }

        public static LocalizedText Details(IEnumerable<int> slideIndices)
        {
            // No indices give an empty caption, one index gives the singular text, and several
            // give the plural text with GroupedToString of the indices.
            if (slideIndices.None())
                return LocalizedText.Empty;

            if (slideIndices.Count() == 1)
                return new LocalizedTextFormatted("Subslide {0}", slideIndices.Single());

            return new LocalizedTextFormatted("subslides {0}", slideIndices.GroupedToString());
        }

        public static bool FileExistsAndIsLocked(string file)
        {
            // A file that does not exist counts as not locked, so new targets pass.
            return File.Exists(file) && !FileUtils.IsReadable(new FileInfo(file));
        }

        public static void ShowFileIsLockedMessage(Container container, string file)
        {
            var viewRegistry = container.ComponentByType<ViewRegistry>();
            viewRegistry.Show(new MessageBoxModel(container, new LocalizedText("Close File"), new LocalizedTextFormatted("It seems that file \n{0}\n is currently opened and locked by other apllications. Please close the file.", file)), WindowShowMode.Modal);
        }
        #endregion
    }
}
