/*
 * Builds ItemFilter entries that pair an icon and a label with a Type argument and a lambda. The
 * filter object itself is created only when that lambda runs, from the captured container and
 * argument. Path, node and category filters pass TreeNodeBase; entry-type filters pass
 * IndexEntryType. All creators are virtual, so a subclass can replace any of them.
 */
using CalvaTia.Library.Index;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using CalvaTia.Common.Models;
using System.Linq;
using MelmeTor.IO;
using Resources = CalvaTia.Library.Properties.LibraryResources;

namespace CalvaTia.Library.Models

{
    public class ItemFilterFactory
    {
        public ItemFilterFactory()
        {
        }

        public virtual ItemFilter CreateFilter(Container container, PartPath partPath)
        {
            return new ItemFilter(container, Icons.Pptx, partPath.Name, () => new PartPathFilter(container, partPath), typeof(TreeNodeBase));
        }

        public virtual ItemFilter CreateFilter(Container container, TreeNodeBase node)
        {
            return new ItemFilter(container, node.Icon.Value, node.Name, () => new NodeFilter(node), typeof(TreeNodeBase));
        }

        public virtual ItemFilter CreateFilter(Container container, IndexEntryType type)
        {
            // The label is the entry label resource formatted together with the type's name.
            return new ItemFilter(container, Icons.None, new LocalizedText(
                UtilResources.ItemFilterFactory_EntryTypeCommandFormat.f(
                Resources.ItemFilter_EntryLabel, type)).ToString(), () => new EntryTypeFilter(container, type), typeof(IndexEntryType));
        }

        public virtual ItemFilter CreateFilter(Container container, IndexEntryType[] types)
        {
            // Only the first type labels the filter, while the filter itself covers every type. An
            // empty array makes First() throw InvalidOperationException.
            return new ItemFilter(container, Icons.None, types.First().ToString(),
                () => new EntryTypeFilter(container, types), typeof(IndexEntryType));
        }

        public virtual ItemFilter CreateFilterForCategory(Container container, string tag)
        {

            return new ItemFilter(container, Icons.None, tag, () => new CategoryFilter(container, tag), typeof(TreeNodeBase));
        }
    }
}
