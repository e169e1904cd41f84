/*
 * Buckets output nodes by the slide their shapes of interest lie on, with one GroupingNodeSlide
 * per slide number under the target. Key yields a slide index. GrouperBase's Bucket then reuses
 * the first child whose SlideNumber equals that index, or calls CreateGroupingNode. The nested
 * comparer orders slide buckets by number, ahead of other nodes. Both flags must be set before
 * nodes are added, since they are copied into a bucket only when it is created.
 */
using System;
using System.Collections.Generic;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.Proofing.Nodes;
using MelmeTor.Patterns;
using MelmeTor.Patterns.Filtering;
using System.Linq;
using MelmeTor.Model;

namespace CalvaTia.Common.Nodes
{
    /// <summary>
    /// <para>
    /// The GrouperSlide groups nodes by the slide they are present on, i.e. all
    /// nodes that are found on the slide is grouped together.
    /// </para>
    /// </summary>
    public class GrouperSlide : GrouperBase
    {
        public GrouperSlide(Container container)
            : base(container, Singleton<SlideGroupNodeComparer>.Instance) { }

        public GrouperSlide(Container container, IFilter<TreeNode> filter)
            : base(container, Singleton<SlideGroupNodeComparer>.Instance, filter) { }

        protected override GroupingNode CreateGroupingNode(object key)
        {
            // SLIDENUMBER_MULTI arrives here like any slide index and gets its own bucket.
            GroupingNodeSlide nodeOut = new GroupingNodeSlide(Container, (int)key);
            if (GroupingShowsIndicators)
            {
                nodeOut.IndicatorFactory = Singleton<GroupingNode.IndicatorFactoryGroupingNode>.Instance;
            }
            nodeOut.GroupingSupportsExecuteAll = GroupingSupportsExecuteAll;

            return nodeOut;
        }

        public override bool IsMatchingGroupingNode(GroupingNode node, object key)
        {
            return (node as GroupingNodeSlide).SlideNumber == (int)key;
        }

        public override object Key(TreeNode node)
        {
            // Expects an OutputNode. Indices at or below SLIDENUMBER_MULTI are dropped before
            // counting. Shapes only on slide 3 give key 3, while shapes on slides 3 and 5 leave
            // two distinct numbers and give SLIDENUMBER_MULTI. A node with no remaining shapes
            // also gets SLIDENUMBER_MULTI.
            var distinctSlideIds = (node as OutputNode).ShapesOfInterest()
                .Select(s => s.SlideNumber)
                .Distinct()
                .Where(y => y.Index > GroupingNodeSlide.SLIDENUMBER_MULTI)
                .ToArray();
            return (distinctSlideIds.Count() == 1
                  ? distinctSlideIds.Single().Index
                  : GroupingNodeSlide.SLIDENUMBER_MULTI);            
        }

        /// <summary>
        /// Read only in CreateGroupingNode, so changing these later leaves existing buckets as they
        /// were.
        /// </summary>
        public bool GroupingSupportsExecuteAll { get; set; }
        public bool GroupingShowsIndicators { get; set; }
        
      
        public class SlideGroupNodeComparer : Singleton<SlideGroupNodeComparer>, IComparer<TreeNode>
        {
            public SlideGroupNodeComparer()
            {
            }

            /// <summary>
            /// Two non-slide nodes compare by ToString text, and a slide bucket sorts before any
            /// non-slide node. Two slide buckets compare by ascending number: slides 2 and 7 give 2
            /// - 7 = -5, so slide 2 comes first.
            /// </summary>
            public int Compare(TreeNode n0, TreeNode n1)
            {
                if (!(n0 is GroupingNodeSlide) && !(n1 is GroupingNodeSlide))
                {
                    return string.Compare(n0.ToString(), n1.ToString());
                }
                // XOR behaviour that will make a hybrid list
                else if ((n0 is GroupingNodeSlide) ^ (n1 is GroupingNodeSlide))
                {
                    if (!(n0 is GroupingNodeSlide))
                    {
                        // Here n1 is the slide bucket, so n0 sorts after it.
                        return 1;
                    }
                    return -1;
                }

                int num1 = (n0 as GroupingNodeSlide).SlideNumber;
                int num2 = (n1 as GroupingNodeSlide).SlideNumber;
                return num1 - num2;
            }
        }
    }
}
