using System.Linq;
using CalvaTia.Library.Models;
using MelmeTor.Model;

namespace CalvaTia.Library.Index
{
    /// <summary>The entries of one part (package).</summary>
    public class PartPathFilter : FilterFieldString
    {
        public PartPathFilter(Container container, PartPath partPath) : base(container, IndexEntry.FIELD_SOURCE, partPath.ID)
        {
        }
    }

    /// <summary>The entries of one category.</summary>
    public class CategoryFilter : FilterFieldString
    {
        public CategoryFilter(Container container, string category) : base(container, IndexEntry.FIELD_CATEGORY, category)
        {
        }
    }

    /// <summary>The entries of any of the given types.</summary>
    public class EntryTypeFilter : FilterNode
    {
        public EntryTypeFilter(Container container, params IndexEntryType[] types)
            : base(container, types.Select(t => (TreeNode)new FilterFieldString(container, IndexEntry.FIELD_TYPE, t.ToString())).ToArray())
        {
            Mode = FilterMode.Or;
        }
    }

    /// <summary>The entries below a node of the library tree (its own filter; none for the root).</summary>
    public class NodeFilter : FilterNode
    {
        public NodeFilter(TreeNodeBase node)
            : base(node.Container, new[] { node.CreateFilter() }.Where(f => f != null).ToArray())
        {
            Mode = FilterMode.And;
        }
    }
}
