/*
 * Wraps a builder node as a tree node so it can sit in a navigation tree. Equality is by value,
 * over the wrapped node and the ordered children beneath it.
 */
using System;
using System.Linq;
using MelmeTor;
using MelmeTor.Model;

namespace CalvaTia.Builder.Models
{
    public class BuilderNavigationNode : TreeNode, IEquatable<BuilderNavigationNode>
    {
        private BuilderNodeBase _builderNode;

        public BuilderNavigationNode(Container container, BuilderNodeBase node) : base(container) { BuilderNode = node; } 

        public BuilderNodeBase  BuilderNode 
        { 
            get { return _builderNode; }
            set { _builderNode = value; }
        }

        public bool IsFirst { get { return IndexPosition == 0; } }
        /// <summary>
        /// Compares against the parent's child count, so the node must already be placed under a
        /// parent.
        /// </summary>
        public bool IsLast { get { return IndexPosition == Parent.Children.Count - 1; } }

        #region Equality Overrides

        public override bool Equals(object obj) { return Equals(obj as BuilderNavigationNode); }
        public bool Equals(BuilderNavigationNode other)
        {
            // SequenceEqual calls each child's Equals in order, so the comparison recurses down
            // the whole subtree.
            return Utils.IsNotNull(other) &&
                   Utils.AreEqual(GetType(), other.GetType()) &&
                   Utils.AreEqual(BuilderNode, other.BuilderNode) &&
                   Children.SequenceEqual(other.Children);
        }

        /// <summary>
        /// XOR of the child hashes ignores their order, which still agrees with Equals, because
        /// equal ordered children give equal hashes.
        /// </summary>
        public override int GetHashCode() { return Utils.SafeGetHashCode(BuilderNode) ^ Children.Aggregate(0, ( a, b) => a ^ b.GetHashCode()); }
        
        public override string ToString()
        {
            return BuilderNode.ToString();
        }

        #endregion 
    }
}
