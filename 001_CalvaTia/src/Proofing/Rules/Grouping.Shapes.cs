using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Nodes;
using MelmeTor.Model;

namespace CalvaTia.Proofing.Rules
{
    public partial class Grouping
    {
        /// <summary>
        /// Two shapes go into one group when every comparer finds them equal.
        /// </summary>
        static bool CheckIfGroupedTogether(IShape leftShape, IShape rightShape, IEnumerable<BaseComparer> groupingAttributes)
        {
            return groupingAttributes.All(a => a.Equals(leftShape, rightShape));
        }

        /// <summary>
        /// Adds a new, empty group to the groups; its value is what the comparers' attributes read
        /// from the shape that opened it. The caller adds the shapes.
        /// </summary>
        static ShapeGroupNode CreateShapeGroup(ShapeGroupsNode groups, Container container, IShape leftShape, IShape rightShape, IEnumerable<BaseComparer> groupingAttributes)
        {
            var value = groupingAttributes.Select(a => a.Attribute.Get(leftShape)).ToArray();
            var group = new ShapeGroupNode(container, Enumerable.Empty<TreeNode>(), value, value);
            groups.AddNode(group);
            return group;
        }
    }

    public static class BaseComparerExtensions
    {
        /// <summary>
        /// Whether the comparer's attribute can be read from the target at all.
        /// </summary>
        public static bool Exists(this BaseComparer comparer, object target)
        {
            return comparer.Attribute.Has(target);
        }
    }
}
