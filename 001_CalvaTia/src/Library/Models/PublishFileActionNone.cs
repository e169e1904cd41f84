/*
 * Publishes without moving or copying: it saves in place, or, when no file is known, writes the
 * presentation to the publish target, and returns the file to publish.
 */
using System;
using System.IO;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.PptApi.Extensions;
using MelmeTor;
using MelmeTor.IO;
using MelmeTor.Model;


namespace CalvaTia.Library.Models
{
    public class PublishFileActionNone : PublishFileActionBase
    {
        public PublishFileActionNone(Container container) : base(container)
        {
        }

        protected override FileInfo ProcessCore(Microsoft.Office.Interop.PowerPoint.Presentation presentation, FileInfo fileInfo)
        {
            Save(presentation);
            if (fileInfo.IsNull())
            {
                fileInfo = SaveUnsavedFile(presentation);
            }
            else if (Document.Tree.PublishPath.Value.IsNotNull())
            {
                // When a publish path is chosen, the result is the tree's target file with
                // fileInfo's extension; without one, fileInfo is returned unchanged.
                fileInfo = Document.Tree.PublishFileInfo.ToDifferentExtension(fileInfo.FileExtension());
            }
            return fileInfo;
        }

        public FileInfo SaveUnsavedFile(Microsoft.Office.Interop.PowerPoint.Presentation presentation)
        {
            // Rejects, through ThrowIfTrue, a presentation that already exists on disk and has no
            // unsaved changes.
            ThrowUtils.ThrowIfTrue<InvalidOperationException>(File.Exists(presentation.FullName) && presentation.Saved.ToBool(), Locales.UpdatingWrongMethod);

            var publishFileInfo = Document.Tree.PublishFileInfo;
            presentation.SaveAs(publishFileInfo.FullName, PpSaveAsFileType.ppSaveAsDefault, MsoTriState.msoTriStateMixed);
            return publishFileInfo.ToDifferentExtension(LibraryPart.FILE_SUFFIX);
        }
    }
}
