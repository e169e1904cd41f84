using System.Collections;
using System.Collections.Generic;
using CalvaTia.Common.Interfaces;
using CalvaTia.Proofing.Nodes;
using MelmeTor.Patterns.Filtering;
using MelmeTor.Model;

namespace CalvaTia.Common.Nodes
{
    /// <summary>
    /// The Grouper class defines a structure and an organization of 
    /// grouping nodes. The Grouper groups nodes according to their
    /// common properties into a single grouping node. The grouping
    /// structure can be defined through recursion. Each <code>Grouper</code>
    /// implemetation is able to group according to one common
    /// property of OutputNodes.
    /// <para/>
    /// All implementations of the Grouper class must be <code>stateless</code>.
    /// An example of this is the GrouperRule class. This class creates a single
    /// instance for every rule to use when grouping a node. This allows for a
    /// local coherence that makes the Grouper code using the rules stateless.
    /// <para/>
    /// Working with only stateless parts will encourage concurrency.
    /// </summary>
    public abstract class GrouperNested : GrouperBase
    {
        private GrouperBase inner;
        public GrouperBase Inner
        {
            get { return inner; }
            set { inner = value; }
        }

        public GrouperNested(Container container, IComparer<TreeNode> comparer) 
            : base(container, comparer)
        { }

        public GrouperNested(Container container, IComparer<TreeNode> comparer, IFilter<TreeNode> filter)
            : base(container, comparer, filter)
        { }

        /// <summary>
        /// Groups in two levels: target, then an outer bucket from this grouper's key, then an
        /// inner bucket from Inner's key, then the node. Inner must be set before the first node is
        /// added. A node is left untouched if either key is null.
        /// </summary>
        protected override void AddOutputNode(TreeNode node, TreeNode target)
       {
           var outerKey = Key(node);
           var innerKey = Inner.Key(node);
           if ( outerKey != null && innerKey != null )
           {
               var outerNode = Bucket(outerKey, target);
               GroupingNode innerNode;

               // The inner comparer is applied only when the outer bucket is first attached, so
               // slide buckets inside it sort by the inner grouper's order.
               if (!target.ContainsRef(outerNode))
               {
                   target.AddNode(outerNode);
                   outerNode.SortingComparer = Inner.SortingComparer;
               }

               // The inner bucket is looked up among the outer bucket's children, so equal slide
               // keys under different outer buckets give separate groups.
               innerNode = Inner.Bucket(innerKey, outerNode);

               if (node.Parent != innerNode)
               {
                   if (node.Parent != null)
                   {
                       node.Parent.RemoveNode(node);
                   }
                   innerNode.AddNode(node);
               }
               if (!outerNode.ContainsRef(innerNode))
               {
                   outerNode.AddNode(innerNode);
               }
           }
       }
    }
}
