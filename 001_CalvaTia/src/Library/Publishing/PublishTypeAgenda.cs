/*
 * Matches agenda content: Intersects is true only for a non-empty set made entirely of TOC and
 * Divider types, so {TOC, Divider} matches while {TOC, Shape} and an empty set do not.
 */
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Library.Index;
using MelmeTor.Model;

namespace CalvaTia.Library.Publishing
{
    public class PublishTypeAgenda : PublishTypeBase
    {
        public PublishTypeAgenda(Container container) : base(container)
        {
        }

        public override bool Intersects(IEnumerable<IndexEntryType> indexEntryTypes)
        {
            return indexEntryTypes.Any()
                && indexEntryTypes.All(a => a == IndexEntryType.TOC || a == IndexEntryType.Divider);
        }
    }
}
