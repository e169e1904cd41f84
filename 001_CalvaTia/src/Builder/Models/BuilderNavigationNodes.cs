/*
 * Groups builder navigation nodes under one tree node, with equality decided by the children
 * alone.
 */
using System;
using System.Linq;
using MelmeTor;
using MelmeTor.Model;

namespace CalvaTia.Builder.Models
{
    public class BuilderNavigationNodes : TreeNode, IEquatable<BuilderNavigationNodes>
    {
        /// <summary>
        /// Cast throws InvalidCastException when enumerated if any node is not a
        /// BuilderNavigationNode.
        /// </summary>
        public BuilderNavigationNodes(Container  container, System.Collections.Generic.IEnumerable<TreeNode> nodes) : base(container,
            nodes.Cast<BuilderNavigationNode>()) { Container = container; }

        #region Equality Overrides

        public override bool Equals(object obj) { return Equals(obj as BuilderNavigationNodes); }
        public bool Equals(BuilderNavigationNodes other)
        {
            return Utils.IsNotNull(other) &&
                   Utils.AreEqual(GetType(), other.GetType()) &&
                   Children.SequenceEqual(other.Children);
        }

        /// <summary>
        /// The hash covers only the children, matching Equals, which ignores the container.
        /// </summary>
        public override int GetHashCode() { return Children.Aggregate(0, ( a, b) => a ^ b.GetHashCode()); }

        #endregion
    }
}
