/*
 * Groups warning tree nodes in two levels: first under a category node keyed by the warning
 * category of a node's check configuration, then, through the inner message grouper, by message.
 * Key reads the category from the node itself or from the first WarningNode that AllNodes yields,
 * and a node with no warning falls into default(WarningCategory). Category nodes sort ahead of
 * other nodes, and among themselves by title text. Pruning empty groups first lets the inner
 * grouper prune beneath each category node, then lets the base class prune the category level.
 */
using System.Collections.Generic;
using System.Linq;
using MelmeTor;
using MelmeTor.Model;
using CalvaTia.Common.Nodes;
using CalvaTia.Proofing.Nodes;
using MelmeTor.Patterns;
using MelmeTor.Application.Localization;

namespace CalvaTia.Proofing.Warnings
{
    public class WarningGroupingByCategory : GrouperNested
    {
        /// <summary>
        /// Grouping by check category, then by message
        /// </summary>
        public WarningGroupingByCategory(Container container) : this(container, null)
        {
        }

        public WarningGroupingByCategory(Container container, MelmeTor.Patterns.Filtering.IFilter<TreeNode> filter) 
            : base(container, CategoryGroupingNodeComparer.Instance, filter)
        {
            // The inner grouper builds the per-message level under each category node.
            Inner = new WarningGroupingByMessage(container);
        }

        protected override GroupingNode CreateGroupingNode(object key)
        {
            return new GroupingNodeCategory(Container, (WarningCategory)key);
        }

        public override object Key(TreeNode node)
        {
            // A node that is not itself a warning, such as a grouping node, is keyed by the first
            // WarningNode in its AllNodes sequence.
            var wn = node as WarningNode ?? node.AllNodes().OfType<WarningNode>().FirstOrDefault();
            return Utils.IsNotNull(wn) ? wn.CheckProcessor.Config.WarningCategory : default(WarningCategory);
        }

        public override bool IsMatchingGroupingNode(GroupingNode node, object key)
        {
            // The node is expected to be a GroupingNodeCategory made by CreateGroupingNode;
            // categories match by plain enum equality.
            return ((node as GroupingNodeCategory).Category == (WarningCategory)key);
        }

        public override void RemoveEmptyGroupingNodes(TreeNode target)
        {
            // The children are copied into an array so that pruning may change the child
            // collection during the loop.
            var node = target.Children.OfType<GroupingNode>().ToArray();
            foreach (var item in node)
            {
                // Inner pruning runs first, so the category nodes' message groups are already
                // pruned when the base call handles target.
                Inner.RemoveEmptyGroupingNodes(item);
            }
            base.RemoveEmptyGroupingNodes(target);
        }

        public class CategoryGroupingNodeComparer : Singleton<CategoryGroupingNodeComparer>, IComparer<TreeNode>
        {
            public int Compare(TreeNode n0, TreeNode n1)
            {
                int result = 0;

                // For a mixed pair the category node comes first: category against warning gives
                // -1, and warning against category gives +1.
                if (n0 is GroupingNodeCategory != n1 is GroupingNodeCategory)
                {
                    result = (n0 is GroupingNodeCategory ? -1 : +1);
                }

                if (result == 0 && n0 is GroupingNodeCategory && n1 is GroupingNodeCategory)
                {
                    var o0 = n0 as GroupingNodeCategory;
                    var o1 = n1 as GroupingNodeCategory;
                    // Two category nodes are ordered by the string form of their title values.
                    result = o0.Title.Value.ToString().CompareTo(o1.Title.Value.ToString());
                }

                if (result == 0)
                {
                    // Any remaining tie, including two non-category nodes, falls back to comparing
                    // ToString results.
                    result = n0.ToString().CompareTo(n1.ToString());
                }
                
                return result;
            }
        }
    }
}
