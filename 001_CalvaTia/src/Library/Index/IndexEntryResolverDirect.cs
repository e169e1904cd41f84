/*
 * Resolves to the index entry given at construction, without any search, so a null entry resolves
 * to null. IndexEntryResolverSearch, by contrast, queries the library index.
 */
namespace CalvaTia.Library.Index
{
    using CalvaTia.Library.Interfaces;

    public class IndexEntryResolverDirect : IIndexEntryResolver
    {
        private IndexEntry m_indexEntry;

        public IndexEntryResolverDirect(IndexEntry entry)
        {
            IndexEntry = entry;
        }

        public IndexEntry IndexEntry
        {
            get
            {
                return m_indexEntry;
            }

            set
            {
                m_indexEntry = value;
            }
        }

        public IndexEntry Resolve()
        {
            return IndexEntry;
        }
    }
}
