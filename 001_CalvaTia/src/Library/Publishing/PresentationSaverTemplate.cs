/*
 * Saves a copy of a presentation into a directory in a format chosen by the end of its current
 * path: macro-enabled extensions get the macro-enabled file name and format, the other listed ones
 * plain Open XML. MasterTypes maps extension lists to a file name and save format,
 * MastertypeByPresentation picks the row, and SavePresentationAs writes the copy and checks that
 * it exists.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CalvaTia.Library.Interfaces;
using CalvaTia.Library.Models;
using MelmeTor.IO;

namespace CalvaTia.Library.Publishing
{
    public class PresentationSaverTemplate : IPresentationSaver
    {
        /// <summary>
        /// One row of the mapping: which path endings select it, which file name the copy gets and
        /// which format it is saved in.
        /// </summary>
        public class MasterType
        {
            string[] mExtensions;

            string mTemplate;

            PpSaveAsFileType mFileType;

            public MasterType()
            {
            }

            public string[] Extensions { get => mExtensions; set => mExtensions = value; }
            public string Template { get => mTemplate; set => mTemplate = value; }
            public PpSaveAsFileType FileType { get => mFileType; set => mFileType = value; }
        }

        /// <summary>
        /// Rows are checked in order and the first row is also the fallback, so reordering changes
        /// which row wins.
        /// </summary>
        public IEnumerable<MasterType> MasterTypes = new[]
        {
            new MasterType
            {
                Extensions = new []{ Constants.EXTENSION_PPT,Constants.EXTENSION_POT,Constants.EXTENSION_PPSX,Constants.EXTENSION_POTX,Constants.EXTENSION_PPTX},
                Template = LibraryPart.TEMPLATE_FILENAME,
                FileType = PpSaveAsFileType.ppSaveAsOpenXMLPresentation
            },
            new MasterType
            {
                Extensions = new []{ Constants.EXTENSION_PPTM,Constants.EXTENSION_POTM},
                Template = LibraryPart.TEMPLATE_FILENAME_MACROS_ENABLED,
                FileType = PpSaveAsFileType.ppSaveAsOpenXMLPresentationMacroEnabled
            },
        };

        public PresentationSaverTemplate()
        {
        }

        public FileInfo SavePresentationAs(Presentation presentation, DirectoryInfo dir)
        {
            if (!dir.Exists)
            {
                dir.Create();
            }

            // A path that ends in none of the listed extensions, such as an unsaved deck, gets the
            // first (macro-free) entry.
            var masterconfig = MastertypeByPresentation(presentation) ?? MasterTypes.First();
            var fileInfo = new FileInfo(Path.Combine(dir.FullName, masterconfig.Template));

            presentation.SaveCopyAs(fileInfo.FullName, masterconfig.FileType, MsoTriState.msoFalse);
            FileUtils.ThrowIfNotExists(fileInfo);

            return fileInfo;
        }

        public MasterType MastertypeByPresentation(Presentation presentation)
        {
            // Compares the end of the full path ignoring case, so a name ending in the PPTM
            // extension in capitals still selects the macro-enabled row; null when no extension
            // matches.
            return MasterTypes.FirstOrDefault(masterType=> masterType.Extensions.Any(extension => presentation.FullName.EndsWith(extension, StringComparison.OrdinalIgnoreCase)));
        }
    }
}
