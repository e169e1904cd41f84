using System.Collections.Generic;
using MelmeTor.Model;

namespace CalvaTia.Common.Nodes
{
    /// <summary>
    /// Places output nodes under grouping nodes of a target node and takes them out again.
    /// </summary>
    public interface IGrouper
    {
        IComparer<TreeNode> SortingComparer { get; }
        void AddNodeRange(IEnumerable<TreeNode> nodes, TreeNode target);
        void RemoveNodeRange(IEnumerable<TreeNode> nodes, TreeNode target);
        void RemoveEmptyGroupingNodes(TreeNode target);
    }
}
