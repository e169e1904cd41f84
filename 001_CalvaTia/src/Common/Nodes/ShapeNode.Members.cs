using CalvaTia.Common.Interfaces;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using MelmeTor.Patterns;
using Container = MelmeTor.Model.Container;

namespace CalvaTia.Common.Nodes
{
    /// <summary>
    /// A task child that stands for one shape.
    /// </summary>
    public partial class ShapeNode
    {
        public ShapeNode(Container container, IShape shape) : base(container)
        {
            Shape = shape;
            IndicatorFactory = Singleton<IndicatorFactoryShapeNode>.Instance;
        }

        public ShapeNode(Container container, IShape shape, IConverter<TreeNode, LocalizedText> toStringConverter) : this(container, shape)
        {
            ToTextConverter = toStringConverter;
        }

        public IShape Shape { get; private set; }

        /// <summary>
        /// The shape itself, as the rules read a group's items (TextRunNode gives its run).
        /// </summary>
        public override System.Collections.Generic.IEnumerable<object> Items => Data();

        public override void Activate()
        {
            Shape.Activate();
        }

        /// <summary>
        /// Matches another shape node whose shape matches this one's.
        /// </summary>
        public bool IsMatching(TreeNode other)
        {
            var otherShape = other as ShapeNode;
            return otherShape != null && Shape.IsMatching(otherShape.Shape as TreeNode);
        }

        /// <summary>
        /// The converter, when set, gives the text; else the shape's name.
        /// </summary>
        public override string ToString()
        {
            return ToTextConverter != null ? ToTextConverter.Convert(this).ToString() : Shape.Name;
        }
    }
}
