/*
 * Finds the style taxonomy template in the library index and publishes the style names tagged in
 * it to the style document. RunCore looks up the template. If it exists, Store reads the tagged
 * shape names from the template's style layouts on the UI thread and syncs them into the name
 * suggestions and the available style list. A query parse error ends the run without effect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelmeTor.Application;
using MelmeTor.Application.Localization;
using MelmeTor.Application.Resources;
using MelmeTor.Extensions;
using MelmeTor.IO;
using MelmeTor.Logging;
using MelmeTor.Model;
using MelmeTor.Threading;
using CalvaTia.Library;
using CalvaTia.Library.Jobs;
using CalvaTia.Library.Models;
using CalvaTia.StylePainter.Models;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Library.Index;
using CalvaTia.Common.Models;

namespace CalvaTia.StylePainter.Creation
{
    public class TaxonomySearchJob : JobBase
    {
        public static string TAXONOMY_FILE_NAME = "style-painter-taxonomy.pptx";

        public string FileName { get; set; }
        public CalvaTia.Library.Library Library { get; set; }
        public CreateStyleDocument StylePainter { get; set; }

        public TaxonomySearchJob(Container container, CreateStyleDocument document) : base(container)
        {
            FileName = TAXONOMY_FILE_NAME;
            Library = Container.ComponentByType<CalvaTia.Library.Library>();
            StylePainter = document;
            MustAlwaysRun = true;
        }

        public override void RunCore()
        {
            try
            {
                LibraryPart template = TaxonomyTemplate();
                if (template.IsNotNull()) Store(template);
            }
            catch (Lucene.Net.QueryParsers.Classic.ParseException)
            {
                // Unparsable query. That's ok. Just ignore the exception.
            }
        }

        public virtual LibraryPart TaxonomyTemplate()
        {
            LibraryPart part = null;
            // An empty query filtered on the file name returns the index entries for that file.
            // Only the first Template entry is used, and null is returned when none exists.
            IndexEntry entry  = Library.Index.Find(string.Empty,
            new FilterFieldString(Container, IndexEntry.FIELD_FILE, FileName)
            ).Where(a => a.Type == IndexEntryType.Template).FirstOrDefault();
            if (entry.IsNotNull()) part = Library.Parts.PartById(new PartPath(entry).ID);
            return part;
        }

        public virtual IEnumerable<string> LoadStyles(LibraryPart part)
        {
            IEnumerable<string> styles = Enumerable.Empty<string>();
            var layouts = part.ParentOfType<LibraryParts>().RequestPresentation(part.Path).StyleLayouts();
            // Names come from every shape that carries a StylePainterTag, across all style
            // layouts. The Select is lazy, so each enumeration reads the shapes again.
            if (layouts.Any()) styles = layouts.SelectMany(l => l.Shapes.ToEnumerable<Microsoft.Office.Interop.PowerPoint.Shape>(false)).Where(s =>
                Tag.Has<StylePainterTag>(s)).Select(s => Tag.Load<StylePainterTag>(s).Name);

            return styles;
        }

        public void Store(LibraryPart template)
        {
            // Both collections are changed inside RunInUiThread. AvailableStyles is cleared before
            // syncing, and LoadStyles runs once for each collection. Exceptions go to
            // Logger.LogException.
            Container.ComponentByType<WorkerThreadPool>().RunInUiThread(() =>
            {
                StylePainter.AvailableStyles.Clear();
                StylePainter.NodeShape.NameSuggestions.SynchronizeWith(LoadStyles(template));
                StylePainter.AvailableStyles.SynchronizeWith     (LoadStyles(template));
            }, Logger.LogException, false, string.Format("{0}-{1}", "Evvotix.SlideProof.Library.Jobs.TaxonomySearchJob", "Store"));
        }
    }
}
