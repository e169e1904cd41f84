/*
 * Saves a copy of a presentation into a directory, creating the directory when missing, as an Open
 * XML presentation under the fixed template file name, and checks that the file exists before
 * returning it.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System.IO;
using CalvaTia.Library.Interfaces;
using CalvaTia.Library.Models;
using MelmeTor.IO;

namespace CalvaTia.Library.Publishing
{
    public class PresentationSaverDefault : IPresentationSaver
    {
        public PresentationSaverDefault()
        {
        }

        public FileInfo SavePresentationAs(Presentation presentation, DirectoryInfo dir)
        {
            if (!dir.Exists)
            {
                dir.Create();
            }

            var fileInfo = new FileInfo(Path.Combine(dir.FullName, LibraryPart.TEMPLATE_FILENAME));

            // The msoFalse argument is EmbedTrueTypeFonts, so fonts are not embedded in the copy.
            presentation.SaveCopyAs(fileInfo.FullName, PpSaveAsFileType.ppSaveAsOpenXMLPresentation, MsoTriState.msoFalse);
            FileUtils.ThrowIfNotExists(fileInfo);

            return fileInfo;
        }
    }
}
