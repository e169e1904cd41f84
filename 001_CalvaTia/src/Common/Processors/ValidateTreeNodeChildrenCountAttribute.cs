using System;
using MelmeTor.Model;
using MelmeTor.Serialization.Xml;

namespace CalvaTia.Common.Processors
{
    /// <summary>
    /// Checked when a node is read from XML: the node must have between Min and Max children,
    /// both included. Unset bounds do not limit.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class ValidateTreeNodeChildrenCountAttribute : ValidateAttribute
    {
        public ValidateTreeNodeChildrenCountAttribute()
        {
            Min = 0;
            Max = int.MaxValue;
        }

        public int Min { get; set; }

        public int Max { get; set; }

        /// <summary>
        /// A target that is not a tree node has no children to count and is not valid.
        /// </summary>
        public override bool IsValid(object target)
        {
            var node = target as TreeNode;
            return node != null && node.Children.Count >= Min && node.Children.Count <= Max;
        }

        public override string ErrorMessage(object target)
        {
            var node = target as TreeNode;
            return string.Format("{0} must have {1} to {2} child nodes, but has {3}.",
                target == null ? "null" : target.GetType().Name, Min, Max == int.MaxValue ? "any number of" : Max.ToString(),
                node == null ? 0 : node.Children.Count);
        }
    }
}
