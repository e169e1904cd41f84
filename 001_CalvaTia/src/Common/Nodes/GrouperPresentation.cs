/*
 * Puts all nodes into a single presentation-level bucket and then splits that bucket by slide,
 * using the GrouperSlide built as Inner. Key returns the same non-null value for every node, and
 * any grouping node matches. As a result, GrouperNested's AddOutputNode reuses the target's first
 * grouping child, or creates a GroupingNodePresentation, and files each node under a slide bucket
 * inside it.
 */
using System;
using System.Collections.Generic;
using CalvaTia.Proofing.Nodes;
using MelmeTor.Patterns.Filtering;
using MelmeTor.Model;

namespace CalvaTia.Common.Nodes
{
    /// <summary>
    /// <para>
    /// The GrouperPresentation groups nodes by their presentation, i.e. all nodes
    /// generated from one specific presentation are grouped together.
    /// </para>
    /// </summary>
    public class GrouperPresentation : GrouperNested
    {
        public GrouperPresentation(Container container)
            : this(container, null, null) { }

        public GrouperPresentation(Container container,
            IComparer<TreeNode> comparer, IFilter<TreeNode> filter)
            : base(container, comparer, filter)
        {
            // GrouperNested hands this inner comparer to the presentation bucket, so the slide
            // buckets under it are ordered by SlideGroupNodeComparer.
            Inner = new GrouperSlide(container)
            {
                GroupingSupportsExecuteAll = true,
                GroupingShowsIndicators = true
            };
        }

        public override object Key(TreeNode node)
        {
            // The value only has to be non-null, since GrouperNested skips nodes with a null outer
            // key. Neither matching nor creation reads it.
            return -1;
        }

        public override bool IsMatchingGroupingNode(GroupingNode node, object key)
        {
            return true;
        }

        protected override GroupingNode CreateGroupingNode(Object key)
        {
            return new GroupingNodePresentation(Container);
        }
    }
}
