// Stand-in for the host (Office runtime), not the real interop: the Office shape, which PowerPoint's Shape
// extends (as the COM object answers to both), its range, freeform nodes and connector format.
// A group's box is the union of its items; moving or sizing a group moves or scales its items.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Core
{
    public partial class Shape : HostObject
    {
        internal Shape(Bag bag, object parent) : base(bag, parent) { }

        internal List<Bag> ItemBags { get { return State.List("Items"); } }
        internal bool IsGroup { get { return Type == MsoShapeType.msoGroup; } }

        public object Parent { get { return Owner; } }
        /// <summary>
        /// A shape whose bag holds no Id reads 0, and one without a stored name reads an empty
        /// Name; PowerPoint gives every shape an id that is unique on its slide and a generated
        /// name.
        /// </summary>
        public int Id { get { return Get(0, "Id"); } }
        public string Name { get => Get(""); set => Set(value); }
        public string Title { get => Get(""); set => Set(value); }
        public string AlternativeText { get => Get(""); set => Set(value); }
        public MsoShapeType Type { get => Get(MsoShapeType.msoAutoShape); }
        public MsoAutoShapeType AutoShapeType { get => Get(MsoAutoShapeType.msoShapeNotPrimitive); set => Set(value); }
        public MsoTriState Connector { get => Get(MsoTriState.msoFalse); }
        public MsoTriState Visible { get => Get(MsoTriState.msoTrue); set => Set(value); }
        public MsoTriState HorizontalFlip { get => Get(MsoTriState.msoFalse); }
        public MsoTriState VerticalFlip { get => Get(MsoTriState.msoFalse); }
        public MsoTriState LockAspectRatio { get => Get(MsoTriState.msoFalse); set => Set(value); }
        public float Rotation { get => Get(0f); set => Set(((value % 360f) + 360f) % 360f); }

        public float Left { get { return Box()[0]; } set { Place(value, null, null, null); } }
        public float Top { get { return Box()[1]; } set { Place(null, value, null, null); } }

        public float Width
        {
            get { return Box()[2]; }
            set { Place(null, null, value, LockAspectRatio == MsoTriState.msoTrue && Width > 0 ? Height * value / Width : (float?)null); }
        }

        public float Height
        {
            get { return Box()[3]; }
            set { Place(null, null, LockAspectRatio == MsoTriState.msoTrue && Height > 0 ? Width * value / Height : (float?)null, value); }
        }

        /// <summary>Left, top, width, height of the shape (of its items' union for a group).</summary>
        internal float[] Box()
        {
            return Box(State);
        }

        internal static float[] Box(Bag bag)
        {
            object items;
            if (bag.TryGetValue("Items", out items) && ((List<Bag>)items).Count > 0)
            {
                var boxes = ((List<Bag>)items).Select(Box).ToList();
                float left = boxes.Min(b => b[0]), top = boxes.Min(b => b[1]);
                return new[] { left, top, boxes.Max(b => b[0] + b[2]) - left, boxes.Max(b => b[1] + b[3]) - top };
            }
            return new[] { Read(bag, "Left"), Read(bag, "Top"), Read(bag, "Width"), Read(bag, "Height") };
        }

        private static float Read(Bag bag, string key)
        {
            object value;
            return bag.TryGetValue(key, out value) ? To<float>(value) : 0f;
        }

        internal void Place(float? left, float? top, float? width, float? height)
        {
            float[] box = Box();
            Place(State, box, new[] { left ?? box[0], top ?? box[1], width ?? box[2], height ?? box[3] });
        }

        /// <summary>Maps the bag's box from the old frame to the new one (items of a group follow their group).</summary>
        private static void Place(Bag bag, float[] from, float[] to)
        {
            object items;
            if (bag.TryGetValue("Items", out items) && ((List<Bag>)items).Count > 0)
            {
                foreach (Bag item in (List<Bag>)items) Place(item, from, to);
                return;
            }
            float[] box = Box(bag);
            float scaleX = from[2] == 0 ? 1 : to[2] / from[2];
            float scaleY = from[3] == 0 ? 1 : to[3] / from[3];
            bag["Left"] = to[0] + (box[0] - from[0]) * scaleX;
            bag["Top"] = to[1] + (box[1] - from[1]) * scaleY;
            bag["Width"] = from[2] == 0 ? to[2] : box[2] * scaleX;
            bag["Height"] = from[3] == 0 ? to[3] : box[3] * scaleY;
        }

        public FillFormat Fill { get { return Sub("Fill", bags => new FillFormat(bags, this)); } }
        public LineFormat Line { get { return Sub("Line", bags => new LineFormat(bags, this)); } }
        public TextFrame2 TextFrame2 { get { return Sub("Text", bags => new TextFrame2(bags(false)[0], this)); } }
        public ConnectorFormat ConnectorFormat { get { return Sub("Connection", bags => new ConnectorFormat(bags, this)); } }
    }

    public partial class ShapeRange : IEnumerable
    {
        internal readonly IList<Shape> Shapes;
        internal readonly object Owner;

        internal ShapeRange(IEnumerable<Shape> shapes, object parent)
        {
            Shapes = shapes.ToList();
            Owner = parent;
        }

        public object Parent { get { return Owner; } }
        public int Count { get { return Shapes.Count; } }

        public IEnumerator GetEnumerator()
        {
            return Shapes.GetEnumerator();
        }
    }

    public partial class ConnectorFormat : HostObject
    {
        internal ConnectorFormat(Func<bool, IList<Bag>> bags, object parent) : base(bags, parent) { }

        public MsoConnectorType Type { get => Get(MsoConnectorType.msoConnectorStraight); set => Set(value); }
        public MsoTriState BeginConnected { get => Get(MsoTriState.msoFalse); }
        public MsoTriState EndConnected { get => Get(MsoTriState.msoFalse); }
    }

    public partial class ShapeNodes : IEnumerable
    {
        private readonly List<Bag> nodes;

        internal ShapeNodes(List<Bag> nodes)
        {
            this.nodes = nodes;
        }

        public int Count { get { return nodes.Count; } }

        public IEnumerator GetEnumerator()
        {
            return nodes.Select(n => new ShapeNode(n, this)).ToList().GetEnumerator();
        }
    }

    public partial class ShapeNode : HostObject
    {
        internal ShapeNode(Bag bag, object parent) : base(bag, parent) { }

        public MsoSegmentType SegmentType { get => Get(MsoSegmentType.msoSegmentLine); }
    }
}
