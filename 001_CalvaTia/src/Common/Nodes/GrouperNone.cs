/*
 * Places nodes straight under the target without any grouping nodes, while offering the same
 * IGrouper members as the groupers that build buckets. A node is moved only when its parent
 * differs from the target. The grouping-node cleanup calls do nothing, because this class never
 * creates a grouping node.
 */
using System.Collections;
using System.Collections.Generic;
using CalvaTia.Common.Interfaces;
using CalvaTia.Proofing.Nodes;
using MelmeTor.Patterns;
using MelmeTor.Patterns.Filtering;
using System.Linq;
using MelmeTor.Model;

namespace CalvaTia.Common.Nodes
{
    /// <summary>
    /// This grouper does not group anything, it keeps the root node 
    /// current implementation.
    /// </summary>
    public class GrouperNone : IGrouper
    {
        private IFilter<TreeNode> nodeFilter;
        private IComparer<TreeNode> sortingComparer;
        public IFilter<TreeNode> Filter
        {
            get { return nodeFilter; }
            set { nodeFilter = value; }
        }

        public IComparer<TreeNode> SortingComparer
        {
            get { return sortingComparer; }
        }

        public GrouperNone() 
        {
            // The comparer is fixed here and has no setter, so every caller reads this same
            // instance.
            this.sortingComparer = Singleton<ComparerTaskNode>.Instance;
        }

        public void AddNodeRange(IEnumerable<TreeNode> nodes, TreeNode target)
        {
            // Snapshotting first keeps the loop stable when nodes is the live child list of a
            // parent that AddNode removes from.
            foreach (var node in nodes.ToArray())
            {
                AddNode(node, target);
            }
        }

        public void RemoveNodeRange(IEnumerable<TreeNode> nodes, TreeNode target)
        {
            foreach (var node in nodes.ToArray())
            {
                if (node.Parent != null)
                {
                    node.Parent.RemoveNode(node);
                }
            }
        }
        
        public void AddNode(TreeNode node, TreeNode target)
        {
            // Skipping nodes already under the target avoids a needless remove and re-add. A node
            // under some other parent is detached first, so it ends up with a single parent.
            if (node.Parent != target)
            {
                if (node.Parent != null)
                {
                    node.Parent.RemoveNode(node);
                }
                target.AddNode(node);
            }        
        }

        public IEnumerable<TreeNode> AllChildren(TreeNode target)
        {
            // With no grouping layer, the direct children are already the complete set of nodes.
            return target.Children;
        }

        /// <summary>
        /// Empty because there are no grouping nodes to remove.
        /// </summary>
        public void RemoveGroupingNodes(TreeNode target) { }

        public void RemoveEmptyGroupingNodes(TreeNode target) { }
    }
}
