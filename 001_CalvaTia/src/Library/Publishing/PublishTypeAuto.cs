/*
 * Picks a builder from the entry types already present: exactly one existing type selects the
 * first builder listing it, and any other count, zero included, selects the deck builder.
 */
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Library.Index;
using CalvaTia.Library.Interfaces;
using MelmeTor.Model;

namespace CalvaTia.Library.Publishing
{
    public class PublishTypeAuto : PublishTypeBase
    {
        public PublishTypeAuto(Container container) : base(container)
        {
        }

        public override IExportJobBuilder SelectExportBuilder(IEnumerable<IExportJobBuilder> exportJobBuilders, IEnumerable<IndexEntryType> existingEntryTypes)
        {
            if(existingEntryTypes.Count() == 1)
            {
                return exportJobBuilders.FirstOrDefault(a => a.EntryTypes.Contains(existingEntryTypes.First()));
            }

            return exportJobBuilders.FirstOrDefault(a => a is ExportJobBuilderDeck);
        }

        public override bool Intersects(IEnumerable<IndexEntryType> indexEntryTypes)
        {
            // Matches any set holding two or more entry types.
            return indexEntryTypes.Count() > 1;
        }
    }
}
