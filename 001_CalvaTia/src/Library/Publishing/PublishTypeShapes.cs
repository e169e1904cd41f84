/*
 * Matches single shapes: Intersects is true only when the set holds at most one type and that type
 * is Shape, so {Shape} matches but {Shape, Deck} and an empty set do not.
 */
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Library.Index;
using MelmeTor.Model;

namespace CalvaTia.Library.Publishing
{
    public class PublishTypeShapes : PublishTypeBase
    {
        public PublishTypeShapes(Container container) : base(container)
        {
        }

        public override bool Intersects(IEnumerable<IndexEntryType> indexEntryTypes)
        {
            if (indexEntryTypes.Count() > 1)
            {
                return false;
            }

            return indexEntryTypes.Contains(IndexEntryType.Shape);
        }
    }
}
