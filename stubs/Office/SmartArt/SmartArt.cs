// Stand-in for the host (Office runtime / PowerPoint), not the real interop: the SmartArt of a SmartArt shape,
// kept in the shape's state: its node tree (each node with its shapes and child nodes), layout, colours and
// quick style. A node's text is the text of its first shape. Nothing is laid out.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Core
{
    public enum MsoSmartArtNodeType { msoSmartArtNodeTypeDefault = 1, msoSmartArtNodeTypeAssistant = 2 }

    /// <summary>
    /// Unlike Office, which also declares the three hanging org chart layouts (values 2 to 4), this
    /// stub declares only Mixed, Standard and Default.
    /// </summary>
    public enum MsoOrgChartLayoutType { msoOrgChartLayoutMixed = -2, msoOrgChartLayoutStandard = 1, msoOrgChartLayoutDefault = 5 }

    public partial class SmartArt : HostObject
    {
        internal SmartArt(Func<bool, IList<Bag>> bags, object shape) : base(bags, shape) { }

        /// <summary>The top-level nodes.</summary>
        public SmartArtNodes Nodes { get { return new SmartArtNodes(() => State.List("Nodes").Select(Node)); } }

        /// <summary>Every node, each followed by its descendants.</summary>
        public SmartArtNodes AllNodes { get { return new SmartArtNodes(() => Nodes.Items.SelectMany(n => n.Tree())); } }

        public SmartArtLayout Layout { get { return Sub("Layout", bags => new SmartArtLayout(bags, this)); } }
        public SmartArtColor Color { get { return Sub("Color", bags => new SmartArtColor(bags, this)); } }
        public SmartArtQuickStyle QuickStyle { get { return Sub("QuickStyle", bags => new SmartArtQuickStyle(bags, this)); } }

        internal SmartArtNode Node(Bag bag)
        {
            return bag.ViewOf(() => new SmartArtNode(bag, this));
        }
    }

    public partial class SmartArtNodes : IEnumerable
    {
        private readonly Func<IEnumerable<SmartArtNode>> items;

        internal SmartArtNodes(Func<IEnumerable<SmartArtNode>> items)
        {
            this.items = items;
        }

        internal List<SmartArtNode> Items { get { return items().ToList(); } }

        public int Count { get { return Items.Count; } }

        public IEnumerator GetEnumerator()
        {
            return Items.GetEnumerator();
        }
    }

    public partial class SmartArtNode : HostObject
    {
        private readonly SmartArt smartArt;

        internal SmartArtNode(Bag bag, SmartArt smartArt) : base(bag, smartArt)
        {
            this.smartArt = smartArt;
        }

        public MsoSmartArtNodeType Type { get => Get(MsoSmartArtNodeType.msoSmartArtNodeTypeDefault); }
        public MsoOrgChartLayoutType OrgChartLayout { get => Get(MsoOrgChartLayoutType.msoOrgChartLayoutStandard); }

        /// <summary>The child nodes.</summary>
        public SmartArtNodes Nodes { get { return new SmartArtNodes(() => State.List("Nodes").Select(smartArt.Node)); } }

        /// <summary>The shapes that show the node.</summary>
        public ShapeRange Shapes
        {
            get { return new ShapeRange(State.List("Shapes").Select(b => b.ViewOf(() => new Shape(b, this))), this); }
        }

        public TextFrame2 TextFrame2
        {
            get
            {
                List<Bag> shapes = State.List("Shapes");
                return shapes.Count > 0 ? ((Shape)Shapes.Shapes[0]).TextFrame2 : Sub("Text", bags => new TextFrame2(bags(false)[0], this));
            }
        }

        internal IEnumerable<SmartArtNode> Tree()
        {
            return new[] { this }.Concat(Nodes.Items.SelectMany(n => n.Tree()));
        }
    }

    public partial class SmartArtLayout : HostObject
    {
        internal SmartArtLayout(Func<bool, IList<Bag>> bags, object parent) : base(bags, parent) { }

        public string Id { get => Get(""); }
        public string Name { get => Get(""); }
        public string Category { get => Get(""); }
        public string Description { get => Get(""); }
    }

    public partial class SmartArtColor : HostObject
    {
        internal SmartArtColor(Func<bool, IList<Bag>> bags, object parent) : base(bags, parent) { }

        public string Id { get => Get(""); }
        public string Name { get => Get(""); }
        public string Category { get => Get(""); }
        public string Description { get => Get(""); }
    }

    public partial class SmartArtQuickStyle : HostObject
    {
        internal SmartArtQuickStyle(Func<bool, IList<Bag>> bags, object parent) : base(bags, parent) { }

        public string Id { get => Get(""); }
        public string Name { get => Get(""); }
        public string Category { get => Get(""); }
        public string Description { get => Get(""); }
    }
}

namespace Microsoft.Office.Interop.PowerPoint
{
    public partial class Shape
    {
        public MsoTriState HasSmartArt { get { return State.ContainsKey("SmartArt") ? MsoTriState.msoTrue : MsoTriState.msoFalse; } }

        public SmartArt SmartArt
        {
            get
            {
                if (HasSmartArt != MsoTriState.msoTrue) throw Error("This member can only be accessed for a SmartArt object.");
                return Sub("SmartArt", bags => new SmartArt(bags, this));
            }
        }
    }
}
