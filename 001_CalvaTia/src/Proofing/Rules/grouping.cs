using System;
using System.Linq;
using System.Collections.Generic;
using MelmeTor.Model;
using MelmeTor.Serialization.Xml;
using MelmeTor.Extensions;
using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Nodes;
using MelmeTor.Comparer;
using MelmeTor.Patterns;

namespace CalvaTia.Proofing.Rules
{
    // <summary>
    // Processes nodes by converting each consequatively grouped set of shapes into a seperate node, 
    // and processing these nodes past the same node
    // using the child check definitions.
    // </summary>
    public partial class Grouping
        : Processor,
          IEquatable<Grouping>
    {
        /// <summary>
        /// The container-only constructor leaves this null. FindGroups and Equals throw
        /// ArgumentNullException until it is set.
        /// </summary>
        private IEnumerable<BaseComparer> groupBy;

        // <summary>
        // Initializes a new instance of the <see cref="Grouping"/> class.
        // </summary>
        // <param name="container"></param>
        public Grouping(Container container)
            : base(container)
        { }

        // <summary>
        // Initializes a new instance of the <see cref="Grouping"/> class.
        // </summary>
        // <param name="container"></param>
        // <param name="node"></param>
        // <param name="attr"></param>
        public Grouping(Container container, Processor node, params BaseComparer[] attr)
            : base(container, node)
        {
            // A params call with no comparers gives an empty array, not null.
            GroupBy = attr;
        }

        // <summary>
        // Initializes a new instance of the <see cref="Grouping"/> class.
        // </summary>
        // <param name="container"></param>
        // <param name="nodes"></param>
        // <param name="attr"></param>
        public Grouping(Container container, IEnumerable<Processor> nodes, params BaseComparer[] attr)
            : base(container, nodes)
        {
            GroupBy = attr;
        }

        // <summary>
        // Processes the core.
        // </summary>
        // <param name="node">The node.</param>
        // <returns></returns>
        protected override IEnumerable<TreeNode> ProcessCore(TreeNode node)
        {
            // The node must be a ShapeGroupNode. Any other node turns into null here, and
            // FindGroups then fails on shapes.Shapes.
            var groupingNode = FindGroups(Container, node as ShapeGroupNode, GroupBy);
            var result = new List<TreeNode>();
            // Results are ordered by child first, then by group, so each child handles every group
            // before the next child runs. Shapes that end up in no group reach no child.
            foreach (Processor child in Children.Cast<Processor>())
            {
                foreach (var groupNode in groupingNode.Children)
                {
                    result.AddRange(child.Process(groupNode));
                }
            }
            return result;
        }

        // <summary>
        // Finds the groups. Returns a containing node which contains groups as child nodes.
        // </summary>
        // <param name="container"></param>
        // <param name="shapes">The shapes.</param>
        // <param name="groupingAttributes">The grouping attributes.</param>
        // <returns></returns>
        public static ShapeGroupsNode FindGroups(
            Container container,
            ShapeGroupNode shapes,
            IEnumerable<BaseComparer> groupingAttributes)
        {
            ShapeGroupsNode group = new ShapeGroupsNode(container);
            // Only shapes for which every comparer reports Exists take part. ToArray fixes the
            // list so the paired loops below can index it without running Exists again.
            var evaluatedShapes = shapes.Shapes.Where(x => groupingAttributes.All(a => a.Exists(x))).ToArray();
            // Keyed by reference, so two distinct shape objects that compare equal still get
            // separate entries.
            var index = new Dictionary<CalvaTia.Common.Interfaces.IShape, ShapeGroupNode>(Singleton<ReferenceEqualityComparer<CalvaTia.Common.Interfaces.IShape>>.Instance);
            // Each pair is tested once because j starts after i, so the cost grows with the square
            // of the shape count. A shape joins the group of the first partner that already has
            // one. With A~C and B~C but not A~B, pair (A,C) creates a group and pair (B,C) adds B,
            // giving {A,C,B}. A shape that matches no other never enters index and is placed in no
            // group.
            for (int i = 0; i < evaluatedShapes.Length; i++)
            {
                var leftShape = evaluatedShapes[i];
                for (int j = i + 1; j < evaluatedShapes.Length; j++)
                {
                    var rightShape = evaluatedShapes[j];
                    if (CheckIfGroupedTogether(leftShape, rightShape, groupingAttributes))
                    {
                        ShapeGroupNode leftGroup = null;
                        var foundLeftGroup = index.TryGetValue(leftShape, out leftGroup);
                        ShapeGroupNode rightGroup = null;
                        var foundRightGroup = index.TryGetValue(rightShape, out rightGroup);
                        if (leftGroup == null && rightGroup == null)
                        {
                            // Both shapes share one new group. Their index entries stop later
                            // pairs from creating a second group for either of them.
                            leftGroup = rightGroup = CreateShapeGroup(group, container, leftShape, rightShape, groupingAttributes);
                            index[leftShape] = leftGroup;
                            index[rightShape] = rightGroup;
                        }
                        else if (leftGroup == null)
                        {
                            index[leftShape] = leftGroup = rightGroup;
                        }
                        else if (rightGroup == null)
                        {
                            index[rightShape] = rightGroup = leftGroup;
                        }

                        // Add shapes to the group if they are not already in it.
                        if (!foundLeftGroup)
                        {
                            // The found flags were read before the assignments above. Each shape
                            // is therefore added only on the pair that first gives it an index
                            // entry, never again on later pairs.
                            leftGroup.AddShape(container, leftShape, null);
                        }
                        if (!foundRightGroup)
                        {
                            rightGroup.AddShape(container, rightShape, null);
                        }
                    }
                }
            }
            return group;
        }

        // <summary>
        // Gets or sets the attributes to base the grouping on.
        // </summary>
        // <value>
        // The attributes to base the grouping on.
        // </value>
        [SerializeElement]
        public IEnumerable<BaseComparer> GroupBy
        {
            get { return groupBy; }
            set { groupBy = value; }
        }

        // <summary>
        // Returns a <see cref="System.String"/> that represents this instance.
        // </summary>
        // <returns>
        // A <see cref="System.String"/> that represents this instance.
        // </returns>
        public override string ToString()
        {
            return GetType().Name + " (" + GroupBy.Join(", ") + ")";
        }

        // <summary>
        // Serves as a hash function for a particular type.
        // </summary>
        // <returns>
        // A hash code for the current <see cref="T:System.Object"/>.
        // </returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        // <summary>
        // Determines whether the specified <see cref="System.Object"/> is equal to this instance.
        // </summary>
        // <param name="obj">The <see cref="System.Object"/> to compare with this instance.</param>
        // <returns>
        //   <c>true</c> if the specified <see cref="System.Object"/> is equal to this instance; otherwise, <c>false</c>.
        // </returns>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as Grouping);
        }

        // <summary>
        // Determines whether the specified <see cref="Grouping"/> is equal to this instance.
        // </summary>
        // <param name="other">The other.</param>
        // <returns></returns>
        public bool Equals(Grouping other)
        {
            if (other == null)
            {
                return false;
            }
            // The exact type match keeps a subclass from equalling a Grouping. Comparers are
            // compared in order, so the same comparers listed in a different order are unequal.
            if (!GetType().Equals(other.GetType()))
            {
                return false;
            }
            return Children.SequenceEqual(other.Children)
                && GroupBy.SequenceEqual(other.GroupBy);
        }
    }
}
