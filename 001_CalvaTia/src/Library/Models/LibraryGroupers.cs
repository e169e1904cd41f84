/*
 * Groups library entries in three ways, by category, by entry type and by part file, sharing one
 * base. Each subclass stores one value of the entry as the Data of a LibraryGroupingKey. The base
 * unwraps that Data for the breadcrumb and hands it back to the same subclass to build the index
 * filter or the item filter. The type of Data must therefore match the casts in that subclass.
 */
using CalvaTia.Common.Models;
using CalvaTia.Library.Index;
using MelmeTor.Model;

namespace CalvaTia.Library.Models
{
    /// <summary>
    /// Base of the library's groupers: the key is a LibraryGroupingKey over one value of the entry,
    /// the single breadcrumb is that value, and both filters select the entries with that value.
    /// </summary>
    public abstract class LibraryGrouperBase : ModelBase, ILibraryGrouper
    {
        protected LibraryGrouperBase(Container container) : base(container)
        {
        }

        public abstract object CreateGroupingKey(IndexEntry entry);

        protected abstract FilterBase CreateFilterForData(object data);

        protected abstract ItemFilter CreateItemFilterForData(object data);

        public object[] CreateBreadcrumbs(object groupingKey)
        {
            // groupingKey must be a LibraryGroupingKey, as returned by CreateGroupingKey; anything
            // else throws InvalidCastException.
            var key = (LibraryGroupingKey)groupingKey;
            // Always exactly one breadcrumb, carrying the key's Data and Title.
            return new object[] { new LibraryBreadcrumb(Container, this, key.Data, key.Title) };
        }

        public FilterBase CreateFilter(object groupingKey)
        {
            // The filter is built from Data alone; the title plays no part.
            return CreateFilterForData(((LibraryGroupingKey)groupingKey).Data);
        }

        public ItemFilter CreateBreadcrumbFilter(LibraryBreadcrumb breadcrumb)
        {
            return CreateItemFilterForData(breadcrumb.Data);
        }
    }

    /// <summary>Groups by category.</summary>
    public class LibraryGrouperCategory : LibraryGrouperBase
    {
        public LibraryGrouperCategory(Container container) : base(container)
        {
        }

        public override object CreateGroupingKey(IndexEntry entry)
        {
            // A null category becomes the empty string, so entries without a category form one
            // group and the string casts below never see null.
            return new LibraryGroupingKey(Container, this, Icons.None, entry.Category ?? string.Empty);
        }

        protected override FilterBase CreateFilterForData(object data)
        {
            // data is the category string stored by CreateGroupingKey.
            return new CategoryFilter(Container, (string)data);
        }

        protected override ItemFilter CreateItemFilterForData(object data)
        {
            return new ItemFilterFactory().CreateFilterForCategory(Container, (string)data);
        }
    }

    /// <summary>Groups by entry type (template, slide, shape, ...).</summary>
    public class LibraryGrouperType : LibraryGrouperBase
    {
        public LibraryGrouperType(Container container) : base(container)
        {
        }

        public override object CreateGroupingKey(IndexEntry entry)
        {
            // Data is the boxed IndexEntryType, which both filter methods cast back.
            return new LibraryGroupingKey(Container, this, Icons.None, entry.Type);
        }

        protected override FilterBase CreateFilterForData(object data)
        {
            return new EntryTypeFilter(Container, (IndexEntryType)data);
        }

        protected override ItemFilter CreateItemFilterForData(object data)
        {
            return new ItemFilterFactory().CreateFilter(Container, (IndexEntryType)data);
        }
    }

    /// <summary>Groups by part (library file), titled with the file name.</summary>
    public class LibraryGrouperFile : LibraryGrouperBase
    {
        public LibraryGrouperFile(Container container) : base(container)
        {
        }

        public override object CreateGroupingKey(IndexEntry entry)
        {
            // Data is a PartPath built from the entry, and the title is the file name, or empty
            // when File is null.
            return new LibraryGroupingKey(Container, this, Icons.Pptx, new PartPath(entry), entry.File ?? string.Empty);
        }

        protected override FilterBase CreateFilterForData(object data)
        {
            // data must be the PartPath stored by CreateGroupingKey.
            return new PartPathFilter(Container, (PartPath)data);
        }

        protected override ItemFilter CreateItemFilterForData(object data)
        {
            return new ItemFilterFactory().CreateFilter(Container, (PartPath)data);
        }
    }
}
