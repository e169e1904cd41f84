using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using Container = MelmeTor.Model.Container;

namespace CalvaTia.Common.Nodes
{
    /// <summary>
    /// A group of shape nodes that share a value; the shape counterpart of TextRunGroupNode.
    /// </summary>
    public class ShapeGroupNode : GroupNode, IMatchable
    {
        static ShapeGroupNode()
        {
            SetChildType(typeof(ShapeGroupNode), typeof(ShapeNode));
        }

        public ShapeGroupNode(Container container) : base(container)
        {
        }

        public ShapeGroupNode(Container container, IEnumerable<IShape> shapes)
            : this(container, shapes.ToShapeNodes(container), null, null)
        {
        }

        public ShapeGroupNode(Container container, IEnumerable<TreeNode> nodes, object value, object valueVisual)
            : base(container, nodes, value, valueVisual)
        {
        }

        /// <summary>
        /// Gives every child the item converter, then builds the description from this group.
        /// </summary>
        public ShapeGroupNode(Container container, IEnumerable<ShapeNode> shapeNodes, IConverter<TreeNode, LocalizedText> itemToStringConverter, IConverter<TreeNode, LocalizedText> groupToStringConverter, object value, object valueVisual)
            : base(container, shapeNodes, value, valueVisual)
        {
            foreach (var item in shapeNodes)
            {
                item.ToTextConverter = itemToStringConverter;
            }
            ToTextConverter = groupToStringConverter;
            Description = groupToStringConverter.Convert(this);
        }

        public ShapeGroupNode(Container container, ShapeNode shapeNode, IConverter<TreeNode, LocalizedText> itemToStringConverter, IConverter<TreeNode, LocalizedText> groupToStringConverter, object value, object valueVisual)
            : this(container, new[] { shapeNode }, itemToStringConverter, groupToStringConverter, value, valueVisual)
        {
        }

        public IEnumerable<IShape> Shapes => Children.OfType<ShapeNode>().Select(a => a.Shape);

        public bool Contains(IShape shape)
        {
            return Shapes.Any(a => ReferenceEquals(a, shape));
        }

        /// <summary>
        /// Adds a node for the shape unless the group already holds that very shape.
        /// </summary>
        public void AddShape(Container container, IShape shape, IConverter<TreeNode, LocalizedText> converter)
        {
            if (!Contains(shape))
            {
                AddNode(converter != null ? new ShapeNode(container, shape, converter) : new ShapeNode(container, shape));
            }
        }

        /// <summary>
        /// Same as AddShape without a converter: the shape stands in the group once, however often
        /// it is added.
        /// </summary>
        public void ReplaceAllWithOne(Container container, IShape shape)
        {
            AddShape(container, shape, null);
        }

        public override void Activate()
        {
            if (Children.Any())
                (Children.First() as ShapeNode).Activate();
        }

        public bool IsMatching(TreeNode other)
        {
            if (other == null || !(other is ShapeGroupNode))
                return false;
            return Children.OfType<IMatchable>().Any(a => other.Children.Any(b => a.IsMatching(b)));
        }

        /// <summary>
        /// Keys are the slide numbers of the shapes.
        /// </summary>
        public override IEnumerable<IGrouping<SlideIndex, TaskChildNode>> GroupBySlide()
        {
            return Children.OfType<ShapeNode>().GroupBy(a => a.Shape.SlideNumber).Select(g => (IGrouping<SlideIndex, TaskChildNode>)new MelmeTor.ImmutableGrouping<SlideIndex, TaskChildNode>(g.Key, g));
        }

        public override LocalizedText ToolTip => Texts.ToolTip<ShapeGroupNode>(Description);
    }

    /// <summary>
    /// Holds shape groups as its children.
    /// </summary>
    public class ShapeGroupsNode : TreeNode
    {
        public ShapeGroupsNode(Container container) : base(container)
        {
        }

        public IEnumerable<ShapeGroupNode> Groups => Children.OfType<ShapeGroupNode>();

        /// <summary>
        /// Merges every group whose shapes the comparer finds equal to the shape into one group,
        /// which is returned; a new, empty group is added when none matches.
        /// </summary>
        public ShapeGroupNode ReplaceAllWithOne(Container container, IShape shape, IEqualityComparer comparer)
        {
            var matching = Groups.Where(g => g.Shapes.Any(s => comparer.Equals(s, shape))).ToArray();
            var result = new ShapeGroupNode(container);
            foreach (var shapeOfGroup in matching.SelectMany(g => g.Shapes))
            {
                result.AddShape(container, shapeOfGroup, null);
            }
            RemoveNodeRange(matching);
            AddNode(result);
            return result;
        }

        /// <summary>
        /// One group a value of the attribute, for the shapes that have the attribute; groups come
        /// in the order their values first occur.
        /// </summary>
        public static ShapeGroupsNode Group(Container container, IEnumerable<IShape> shapes, IAttribute attribute, IConverter<TreeNode, LocalizedText> nodeConverter)
        {
            var result = new ShapeGroupsNode(container);
            foreach (var group in shapes.Where(attribute.Has).GroupBy(attribute.Get, attribute.ValueEqualityComparerEquals))
            {
                result.AddNode(new ShapeGroupNode(container, group.ToShapeNodes(container), nodeConverter, attribute.GroupDescriptionConverter, group.Key, attribute.ValueToVisualConverter.Convert(group.Key)));
            }
            return result;
        }
    }
}
