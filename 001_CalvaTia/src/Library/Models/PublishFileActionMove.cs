/*
 * Publishes by relocating the file: it saves the presentation, writes it to the target path, and
 * then deletes the previous files.
 */
using System.IO;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MelmeTor;
using MelmeTor.IO;
using MelmeTor.Model;


namespace CalvaTia.Library.Models
{
    public class PublishFileActionMove : PublishFileActionBase
    {
        public PublishFileActionMove(Container container) : base(container)
        {
        }

        protected override FileInfo ProcessCore(Microsoft.Office.Interop.PowerPoint.Presentation presentation, FileInfo fileInfo)
        {
            Save(presentation);
            FileInfo publishFileInfo = Document.Tree.PublishFileInfo;
            // The old path is captured before SaveAs, because after SaveAs FullName points to the
            // new target file.
            var oldLibPath = PathConverter.UnifyFile(presentation.FullName);
            presentation.SaveAs(publishFileInfo.FullName, PpSaveAsFileType.ppSaveAsDefault, MsoTriState.msoTriStateMixed);
            if (fileInfo.IsNotNull())
            {
                // Both the passed file and the old location are removed only after the
                // presentation has been written to the target.
                fileInfo.DeleteIfExist();
            }
            if (oldLibPath.IsNotNull())
            {
                oldLibPath.DeleteIfExist();
            }
            return MelmeTor.IO.FileUtils.ToDifferentExtension(publishFileInfo, LibraryPart.FILE_SUFFIX);
        }
    }
}
