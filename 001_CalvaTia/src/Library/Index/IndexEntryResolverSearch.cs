/*
 * Finds an index entry by file name and optional title. Resolve queries the library index with a
 * file-name prefix and, when a title is given, a title filter. It then keeps only the entries the
 * SlideSizeFilter accepts for the slide size of the library document's current presentation,
 * grouped by title, and returns the first of them or null.
 */
namespace CalvaTia.Library.Index
{
    using System.Linq;
    using Extensions;
    using CalvaTia.Library.Models;
    using MelmeTor.Extensions;
    using MelmeTor.Model;
    using Interfaces;

    public class IndexEntryResolverSearch : IIndexEntryResolver
    {
        private Container m_container;
        private string m_fileName;
        private string m_title;

        public IndexEntryResolverSearch(Container container, string fileName, string title)
        {
            Container = container;
            Title = title;
            FileName = fileName;
        }

        public Container Container
        {
            get
            {
                return m_container;
            }

            set
            {
                m_container = value;
            }
        }

        public string FileName
        {
            get
            {
                return m_fileName;
            }

            set
            {
                m_fileName = value;
            }
        }

        public string Title
        {
            get
            {
                return m_title;
            }

            set
            {
                m_title = value;
            }
        }

        public virtual IndexEntry Resolve()
        {
            // Unquoted with a trailing asterisk, so FileName acts as a prefix: "Deck" also matches
            // "Deck.pptx".
            var searchTermFile = SearchTermBuilder.BuildUnquoted(IndexEntry.FIELD_FILE, FileName + "*");
            var searchTermTitle = Title.IsNullOrEmpty() ? null : new FilterFieldString(Container, IndexEntry.FIELD_TITLE, Title);
            var entries = Container.ComponentByType<CalvaTia.Library.Library>().Index.Find(searchTermFile, searchTermTitle);

            // Requires a registered LibraryDocument with a presentation in its window context.
            var slideSizeFilter = Container.Factory.Create<SlideSizeFilter>(Container, Container.ComponentByType<LibraryDocument>().WindowContext.Presentation.PageSetup.SlideSize);
            var result = slideSizeFilter.Run(entries, x => new GroupingKey<string>(x.Title)).Entries;

            return result.FirstOrDefault();
        }

        public override string ToString()
        {
            // For example, file "Deck.pptx" and title "Intro" give [Deck.pptx, Intro].
            return "[" + FileName + ", " + Title + "]";
        }
    }
}
