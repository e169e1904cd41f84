using System;
using System.Collections;
using System.Collections.Generic;
using CalvaTia.Common.Interfaces;
using CalvaTia.Proofing.Nodes;
using MelmeTor.Patterns.Filtering;
using System.Linq;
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
    public abstract class GrouperBase : IGrouper
    {
        /// <summary>
        /// Passed to every grouping node a subclass creates, so it must be set before nodes are
        /// added.
        /// </summary>
        private Container container;
       private IFilter<TreeNode> nodeFilter;
       private IComparer<TreeNode> sortingComparer;

       public Container Container
       {
           get { return container; }
           set { container = value; }
       }

       public IFilter<TreeNode> Filter
       {
           get { return nodeFilter; }
           set { nodeFilter = value; }
       }

       public IComparer<TreeNode> SortingComparer
       {
           get { return sortingComparer; }
           set { sortingComparer = value; }
       }

       #region abstractmethods
       /**
       * Get the key to used for grouping nodes
       * @return the key to determine bucket for 
       */
       public abstract object Key(TreeNode node);

       /**
       * Helper method to be implemented by subclass
       * for getting the "key" of a specific GroupingNode
       * @node the grouping node to check if matches the specified key
       * @key the key we search for. Depends on subclass what kind of key is
       *      being queried.
       */
       public abstract bool IsMatchingGroupingNode(GroupingNode node, Object key);

       protected abstract GroupingNode CreateGroupingNode(Object key);
       #endregion


       public GrouperBase(Container container, IComparer<TreeNode> comparer)
       {
           this.Container = container;
           this.SortingComparer = comparer;
       }

       public GrouperBase(Container container, IComparer<TreeNode> comparer, IFilter<TreeNode> filter)
           : this(container, comparer)
       {
           this.Filter = filter;
       }


       public void AddNodeRange(IEnumerable<TreeNode> nodes, TreeNode target)
       {
           foreach (var node in nodes)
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

       /// <summary>
       /// A node rejected by the filter is left where it is; it is neither moved into target nor
       /// removed from its current parent.
       /// </summary>
       public void AddNode(TreeNode node, TreeNode target)
       {
           if (Filter == null || Filter.IsContained(node))
           {
               // DebugNodes are not exposed to grouping, since they mess up 
               // when they are collapsed and removed. We always want to unfold 
               // them, and only show the output regardless of the grouping options.
               if (node is DebugNode)
               {
                   MoveNodeToParent(node, target);
               }
               else
               {
                   AddOutputNode(node, target);
               }
           }
       }

       private void MoveNodeToParent(TreeNode node, TreeNode target)
       {
           if (node.Parent != null)
           {
               node.Parent.RemoveNode(node);
           }
           target.AddNode(node);
       }

       /// <summary>
       /// A node whose key is null is left untouched under its current parent.
       /// </summary>
       protected virtual void AddOutputNode(TreeNode node, TreeNode target)
       {
           var key = Key(node);
           if (key != null)
           {
               // The bucket may be newly created and not yet attached to target; the node is put
               // into it first and the bucket is attached afterwards, only if target does not hold
               // it yet.
               GroupingNode groupNode = Bucket(key, target);
               // Skipping the move when the node already sits in its bucket keeps repeated
               // regrouping from removing and re-adding the same node.
               if (node.Parent != groupNode)
               {
                   if (node.Parent != null)
                   {
                       node.Parent.RemoveNode(node);
                   }
                   groupNode.AddNode(node);
               }
               if (!target.ContainsRef(groupNode))
               {
                   target.AddNode(groupNode);
               }
           }
       }


       /// <summary>
       /// Flattens one level only: children of grouping nodes directly under target, followed by
       /// the ungrouped children. Deeper nesting, as in the nested grouper, is not unfolded.
       /// </summary>
       public IEnumerable<TreeNode> AllChildren(TreeNode target)
       {
           return target.Children.OfType<GroupingNode>().SelectMany(n => n.Children)
               .Concat(
               target.Children.Where(n => !(n is GroupingNode)));
       }

       public void RemoveGroupingNodes(TreeNode target)
       {
           // Copied to an array first because removing while enumerating the live child collection
           // would change it mid-loop.
           target.RemoveNodeRange(target.Children.OfType<GroupingNode>().ToArray());
       }

       /// <summary>
       /// Call after moving nodes between groups, since a bucket emptied by a move stays under
       /// target until then.
       /// </summary>
       public virtual void RemoveEmptyGroupingNodes(TreeNode target)
       {
           target.RemoveNodeRange(
               target.Children.OfType<GroupingNode>()
               .Where(n => n.Children.Any() == false)
               .ToArray());
       }

       /**
       * Gets a likely grouping node bucket for our key.
       * 
       * @param   key The key of the GroupingNode to search for among the children of target.
       * @return  The bucket (GroupingNode) corresponding to the key that we are searching for in the collection.
       */
       public GroupingNode Bucket(Object key, TreeNode target)
       {
           // get a bucket
           GroupingNode node = target.Children.OfType<GroupingNode>().FirstOrDefault(n => IsMatchingGroupingNode(n, key));
           // A created bucket is not added to target here; callers attach it.
           if (node == null)
           {
               // no such bucket found, create new
               node = CreateGroupingNode(key);
           }
           return node;
       }
   }
}
