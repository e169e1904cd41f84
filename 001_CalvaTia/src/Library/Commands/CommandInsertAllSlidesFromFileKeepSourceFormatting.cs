/*
 * A variant of the insert-all-slides command that keeps the source deck's formatting. It reuses
 * the base constructors and steps and replaces only Paste.
 */
using CalvaTia.PptApi;
using CalvaTia.PptApi.Extensions;
using CalvaTia.WindowManagement;
using System.Collections.Generic;
using CalvaTia.Library.Index;
using CalvaTia.Library.Models;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.IO;
using MelmeTor.Model;
using MelmeTor.Os;
using MelmeTor.Threading;
using Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.Library.Commands
{
    public class CommandInsertAllSlidesFromFileKeepSourceFormatting : CommandInsertAllSlidesFromFile
    {
        public CommandInsertAllSlidesFromFileKeepSourceFormatting(Container container, IEnumerable<IndexEntry> entries)
            : base(container, entries)
        {
        }

        public CommandInsertAllSlidesFromFileKeepSourceFormatting(Container container, PartPath path)
            : base(container, path)
        {
        }

        public override void Paste(Presentation presentation, int index)
        {
            // Both arguments go unused here: the paste goes through the PowerPoint application
            // object instead of presentation.Slides.Paste(index).
            ApplicationExtensions.PasteKeepSourceFormatting(Container.ComponentByType<PptApi.PptApi>().Application);
        }
    }
}
