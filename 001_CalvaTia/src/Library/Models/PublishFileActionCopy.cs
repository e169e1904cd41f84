/*
 * Publishes by saving the presentation under the publish tree's target path, leaving the original
 * file on disk. It returns the target path with the library part suffix.
 */
using System.IO;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MelmeTor.Model;


namespace CalvaTia.Library.Models
{
    public class PublishFileActionCopy : PublishFileActionBase
    {
        public PublishFileActionCopy(Container container) : base(container)
        {
        }

        protected override FileInfo ProcessCore(Microsoft.Office.Interop.PowerPoint.Presentation presentation, FileInfo fileInfo)
        {
            FileInfo publishFileInfo = Document.Tree.PublishFileInfo;
            // After SaveAs, the open presentation refers to the new copy at the target path.
            presentation.SaveAs(publishFileInfo.FullName, PpSaveAsFileType.ppSaveAsDefault, MsoTriState.msoTriStateMixed);
            return MelmeTor.IO.FileUtils.ToDifferentExtension(publishFileInfo, LibraryPart.FILE_SUFFIX);
        }
    }
}
