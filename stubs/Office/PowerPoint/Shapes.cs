// Stand-in for the host (PowerPoint), not the real interop: a sheet's shapes in z-order (first = back),
// shape ranges, groups, placeholders and freeforms. Shape ids are unique per sheet; copies get new ids
// and keep their names. Pictures keep their file name only (their size is read from the image header).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Office.Core;
using CoreShape = Microsoft.Office.Core.Shape;

namespace Microsoft.Office.Interop.PowerPoint
{
    public partial class Shapes : HostCollection<Shape>
    {
        internal readonly HostSheet Sheet;

        internal Shapes(HostSheet sheet) : base(sheet)
        {
            Sheet = sheet;
        }

        internal override IList<Shape> Items { get { return Sheet.ShapeBags.Select(b => Shape.Of(b, Sheet, null)).ToList(); } }
        internal override string NameOf(Shape item) { return item.Name; }

        public object Parent { get { return Sheet; } }
        [System.Runtime.CompilerServices.IndexerName("Default")]
        public Shape this[object Index] { get { return At(Index); } }
        public Shape Item(object Index) { return At(Index); }

        public Shape AddShape(MsoAutoShapeType Type, float Left, float Top, float Width, float Height)
        {
            Bag bag = Sheet.NewShape(MsoShapeType.msoAutoShape, Type.ToString().Replace("msoShape", ""), Left, Top, Width, Height);
            bag["AutoShapeType"] = Type;
            bag["HasTextFrame"] = MsoTriState.msoTrue;
            bag.Child("Fill")["Visible"] = MsoTriState.msoTrue;
            bag.Child("Line")["Visible"] = MsoTriState.msoTrue;
            return Sheet.Add(bag);
        }

        public Shape AddTextbox(MsoTextOrientation Orientation, float Left, float Top, float Width, float Height)
        {
            Bag bag = Sheet.NewShape(MsoShapeType.msoTextBox, "TextBox", Left, Top, Width, Height);
            bag["AutoShapeType"] = MsoAutoShapeType.msoShapeRectangle;
            bag["HasTextFrame"] = MsoTriState.msoTrue;
            bag.Child("Text")["Orientation"] = Orientation;
            bag.Child("Text")["AutoSize"] = MsoAutoSize.msoAutoSizeShapeToFitText;
            return Sheet.Add(bag);
        }

        public Shape AddPicture(string FileName, MsoTriState LinkToFile, MsoTriState SaveWithDocument, float Left, float Top, float Width = -1, float Height = -1)
        {
            float[] size = HostFiles.ImageSize(FileName);
            if (Width < 0 && Height < 0) { Width = size[0]; Height = size[1]; }
            else if (Width < 0) Width = size[1] == 0 ? 0 : Height * size[0] / size[1];
            else if (Height < 0) Height = size[0] == 0 ? 0 : Width * size[1] / size[0];
            Bag bag = Sheet.NewShape(MsoShapeType.msoPicture, "Picture", Left, Top, Width, Height);
            // LinkToFile and SaveWithDocument are ignored: the shape only records the full path of
            // the file, whereas PowerPoint links to the image or embeds it, as those arguments
            // say.
            bag["PictureFile"] = Path.GetFullPath(FileName);
            bag["LockAspectRatio"] = MsoTriState.msoTrue;
            return Sheet.Add(bag);
        }

        public Shape AddTable(int NumRows, int NumColumns, float Left = -1, float Top = -1, float Width = -1, float Height = -1)
        {
            Bag bag = Sheet.NewShape(MsoShapeType.msoTable, "Table", Math.Max(0, Left), Math.Max(0, Top), Width, Height);
            Table.Build(bag, NumRows, NumColumns, Width, Height);
            return Sheet.Add(bag);
        }

        /// <summary>Restores a placeholder of the layout: -1 takes the layout placeholder's position and size.</summary>
        public Shape AddPlaceholder(PpPlaceholderType Type, float Left = -1, float Top = -1, float Width = -1, float Height = -1)
        {
            var layout = Sheet.LayoutSheet;
            Shape model = layout == null ? null : layout.Shapes.Items.FirstOrDefault(s => s.Type == MsoShapeType.msoPlaceholder && s.PlaceholderFormat.Type == Type);
            if (model == null) throw Error("The layout has no placeholder of type " + Type + ".");
            Bag bag = Sheet.Prepare(model.State.Clone());
            if (Left >= 0) bag["Left"] = Left;
            if (Top >= 0) bag["Top"] = Top;
            if (Width >= 0) bag["Width"] = Width;
            if (Height >= 0) bag["Height"] = Height;
            return Sheet.Add(bag);
        }

        public FreeformBuilder BuildFreeform(MsoEditingType EditingType, float X1, float Y1)
        {
            return new FreeformBuilder(this, EditingType, X1, Y1);
        }

        public ShapeRange Paste()
        {
            return HostClipboard.PasteShapes(Sheet, false);
        }

        public ShapeRange PasteSpecial(PpPasteDataType DataType = PpPasteDataType.ppPasteEnhancedMetafile, MsoTriState DisplayAsIcon = MsoTriState.msoFalse,
            string IconFileName = "", int IconIndex = 0, string IconLabel = "", MsoTriState Link = MsoTriState.msoFalse)
        {
            // DataType, DisplayAsIcon, the icon arguments and Link are all ignored, so every
            // format pastes the same shapes. PowerPoint pastes in the requested format and can
            // show the content as an icon or a link.
            return HostClipboard.PasteShapes(Sheet, true);
        }

        /// <summary>All shapes, or those named by a position, a name, or an array of either.</summary>
        public ShapeRange Range(object Index = null)
        {
            IList<Shape> items = Items;
            if (Index == null) return new ShapeRange(items, Sheet);
            var keys = Index is Array && !(Index is string) ? ((Array)Index).Cast<object>() : new[] { Index };
            return new ShapeRange(keys.Select(At).ToList(), Sheet);
        }

        public Placeholders Placeholders { get { return new Placeholders(this); } }

        public void SelectAll()
        {
            HostSelection.SelectShapes(Sheet, Items, true);
        }

        public MsoTriState HasTitle { get { return TitleShape() != null ? MsoTriState.msoTrue : MsoTriState.msoFalse; } }

        public Shape Title
        {
            get
            {
                Shape title = TitleShape();
                if (title == null) throw Error("This sheet has no title placeholder.");
                return title;
            }
        }

        private Shape TitleShape()
        {
            return Items.FirstOrDefault(s => s.Type == MsoShapeType.msoPlaceholder &&
                (s.PlaceholderFormat.Type == PpPlaceholderType.ppPlaceholderTitle || s.PlaceholderFormat.Type == PpPlaceholderType.ppPlaceholderCenterTitle ||
                 s.PlaceholderFormat.Type == PpPlaceholderType.ppPlaceholderVerticalTitle));
        }
    }

    public partial class Placeholders : HostCollection<Shape>
    {
        private readonly Shapes shapes;

        internal Placeholders(Shapes shapes) : base(shapes.Sheet)
        {
            this.shapes = shapes;
        }

        internal override IList<Shape> Items { get { return shapes.Items.Where(s => s.Type == MsoShapeType.msoPlaceholder).ToList(); } }

        public object Parent { get { return shapes.Sheet; } }
        [System.Runtime.CompilerServices.IndexerName("Default")]
        public Shape this[int Index] { get { return At(Index); } }
        public Shape Item(int Index) { return At(Index); }
    }

    public partial class Shape : CoreShape
    {
        /// <summary>The slide, layout or master the shape is on; a group's items also know their group.</summary>
        internal readonly HostSheet Sheet;
        internal Shape Group;

        internal Shape(Bag bag, HostSheet sheet, Shape group) : base(bag, sheet)
        {
            Sheet = sheet;
            Group = group;
        }

        internal static Shape Of(Bag bag, HostSheet sheet, Shape group)
        {
            return bag.ViewOf(() => new Shape(bag, sheet, group));
        }

        /// <summary>The list that holds this shape: its sheet's shapes or its group's items.</summary>
        internal List<Bag> Container { get { return Group != null ? Group.ItemBags : Sheet.ShapeBags; } }

        public Application Application { get { return Sheet.Application; } }
        public MsoTriState HasTextFrame { get => Get(MsoTriState.msoFalse); }
        public MsoTriState HasTable { get { return Type == MsoShapeType.msoTable ? MsoTriState.msoTrue : MsoTriState.msoFalse; } }
        public Shape ParentGroup
        {
            get
            {
                if (Group == null) throw Error("This shape is not part of a group.");
                return Group;
            }
        }

        public int ZOrderPosition
        {
            get { return (Group != null ? Group.ZOrderPosition : 0) + Container.IndexOf(State) + 1; }
        }

        public new FillFormat Fill { get { return Sub("Fill", bags => new FillFormat(bags, this)); } }
        public new LineFormat Line { get { return Sub("Line", bags => new LineFormat(bags, this)); } }
        public new TextFrame2 TextFrame2 { get { return Sub("Text", bags => new TextFrame2(bags(false)[0], this)); } }
        public new ConnectorFormat ConnectorFormat { get { return Sub("Connection", bags => new ConnectorFormat(bags, this)); } }
        public TextFrame TextFrame { get { return Sub("Text", bags => new TextFrame(bags(false)[0], this)); } }
        public ShadowFormat Shadow { get { return Sub("Shadow", bags => new ShadowFormat(bags, this)); } }
        public ThreeDFormat ThreeD { get { return Sub("ThreeD", bags => new ThreeDFormat(bags, this)); } }
        public GlowFormat Glow { get { return Sub("Glow", bags => new GlowFormat(bags, this)); } }
        public SoftEdgeFormat SoftEdge { get { return Sub("SoftEdge", bags => new SoftEdgeFormat(bags, this)); } }
        public ReflectionFormat Reflection { get { return Sub("Reflection", bags => new ReflectionFormat(bags, this)); } }
        public CalloutFormat Callout { get { return Sub("Callout", bags => new CalloutFormat(bags, this)); } }
        public TextEffectFormat TextEffect { get { return Sub("TextEffect", bags => new TextEffectFormat(bags, this)); } }
        public Adjustments Adjustments { get { return new Adjustments(State.List("Adjustments"), this); } }
        public Tags Tags { get { return new Tags(State.Child("Tags"), this); } }
        public ShapeNodes Nodes { get { return new ShapeNodes(State.List("Nodes")); } }

        public PlaceholderFormat PlaceholderFormat
        {
            get
            {
                if (Type != MsoShapeType.msoPlaceholder) throw Error("This shape is not a placeholder.");
                return Sub("Placeholder", bags => new PlaceholderFormat(bags, this));
            }
        }

        public Table Table
        {
            get
            {
                if (Type != MsoShapeType.msoTable) throw Error("This shape does not have a table.");
                return new Table(State.Child("Table"), this);
            }
        }

        public GroupShapes GroupItems
        {
            get
            {
                if (!IsGroup) throw Error("This member can only be accessed for a group.");
                return new GroupShapes(this);
            }
        }

        public void Flip(MsoFlipCmd FlipCmd)
        {
            string key = FlipCmd == MsoFlipCmd.msoFlipHorizontal ? "HorizontalFlip" : "VerticalFlip";
            Set(Get(MsoTriState.msoFalse, key) == MsoTriState.msoTrue ? MsoTriState.msoFalse : MsoTriState.msoTrue, key);
        }

        public void Delete()
        {
            HostSelection.Forget(this);
            Container.Remove(State);
            if (Group != null && Group.ItemBags.Count < 2) Group.Ungroup();     // a group keeps two shapes at least
        }

        public ShapeRange Duplicate()
        {
            // The copy keeps the original's position and always goes to the top of the sheet's
            // z-order, even for a shape inside a group. PowerPoint places a duplicate slightly
            // offset from the original.
            Bag copy = Sheet.Prepare(State.Clone());
            Sheet.ShapeBags.Add(copy);
            return new ShapeRange(new[] { Of(copy, Sheet, null) }, Sheet);
        }

        public void Copy()
        {
            HostClipboard.CopyShapes(new[] { this });
        }

        public void Cut()
        {
            Copy();
            Delete();
        }

        public void Select(MsoTriState Replace = MsoTriState.msoTrue)
        {
            HostSelection.SelectShapes(Sheet, new[] { this }, Replace == MsoTriState.msoTrue);
        }

        public void ZOrder(MsoZOrderCmd ZOrderCmd)
        {
            List<Bag> list = Container;
            int index = list.IndexOf(State);
            int target = ZOrderCmd == MsoZOrderCmd.msoBringToFront ? list.Count - 1
                       : ZOrderCmd == MsoZOrderCmd.msoSendToBack ? 0
                       : ZOrderCmd == MsoZOrderCmd.msoBringForward ? Math.Min(list.Count - 1, index + 1)
                       : Math.Max(0, index - 1);
            list.RemoveAt(index);
            list.Insert(target, State);
        }

        /// <summary>Ungroups a group into its items (in place in the z-order) and returns them.</summary>
        public ShapeRange Ungroup()
        {
            if (!IsGroup) throw Error("This member can only be accessed for a group.");
            List<Bag> items = ItemBags.ToList();
            int index = Container.IndexOf(State);
            Container.RemoveAt(index);
            Container.InsertRange(index, items);
            HostSelection.Forget(this);
            return new ShapeRange(items.Select(b => { Shape item = Of(b, Sheet, Group); item.Group = Group; return item; }), Sheet);   // references to the items stay valid
        }

        /// <summary>Writes a blank PNG of the shape's size: the stand-in renders nothing.</summary>
        public void Export(string PathName, PpShapeFormat Filter, int ScaleWidth = 0, int ScaleHeight = 0, PpExportMode ExportMode = PpExportMode.ppClipRelativeToSlide)
        {
            // Filter and ExportMode are ignored, so every filter gets the same blank image.
            // PowerPoint writes the shape's rendering in the format that Filter names.
            HostFiles.WriteBlankPng(PathName, ScaleWidth > 0 ? ScaleWidth : HostFiles.Pixels(Width), ScaleHeight > 0 ? ScaleHeight : HostFiles.Pixels(Height));
        }
    }

    public partial class ShapeRange : Microsoft.Office.Core.ShapeRange
    {
        internal ShapeRange(IEnumerable<Shape> shapes, object parent) : base(shapes, parent) { }

        internal IEnumerable<Shape> Items { get { return Shapes.Cast<Shape>(); } }
        internal Shape First
        {
            get
            {
                if (Shapes.Count == 0) throw HostObject.Error("The range is empty.");
                return (Shape)Shapes[0];
            }
        }

        [System.Runtime.CompilerServices.IndexerName("Default")]

        public Shape this[object Index] { get { return Item(Index); } }

        public Shape Item(object Index)
        {
            string name = Index as string;
            Shape found = name != null ? Items.FirstOrDefault(s => s.Name == name)
                : Shapes.Count >= Convert.ToInt32(Index) && Convert.ToInt32(Index) > 0 ? (Shape)Shapes[Convert.ToInt32(Index) - 1] : null;
            if (found == null) throw HostObject.Error("Index into the specified collection is out of bounds.");
            return found;
        }

        public float Left { get { return Items.Min(s => s.Left); } set { float d = value - Left; foreach (Shape s in Items) s.Left += d; } }
        public float Top { get { return Items.Min(s => s.Top); } set { float d = value - Top; foreach (Shape s in Items) s.Top += d; } }
        /// <summary>Reads the range's box; writing sizes each shape.</summary>
        public float Width { get { return Items.Max(s => s.Left + s.Width) - Left; } set { foreach (Shape s in Items) s.Width = value; } }
        public float Height { get { return Items.Max(s => s.Top + s.Height) - Top; } set { foreach (Shape s in Items) s.Height = value; } }
        public string Name { get { return First.Name; } set { foreach (Shape s in Items) s.Name = value; } }
        public MsoShapeType Type { get { return First.Type; } }

        public TextFrame TextFrame
        {
            get
            {
                if (Shapes.Count != 1) throw HostObject.Error("This member can only be accessed for a single shape.");
                return First.TextFrame;
            }
        }

        public void Select(MsoTriState Replace = MsoTriState.msoTrue)
        {
            if (Shapes.Count > 0) HostSelection.SelectShapes(First.Sheet, Items, Replace == MsoTriState.msoTrue);
        }

        public void Delete()
        {
            foreach (Shape s in Items.ToList()) s.Delete();
        }

        public void Copy()
        {
            HostClipboard.CopyShapes(Items);
        }

        public ShapeRange Duplicate()
        {
            return new ShapeRange(Items.SelectMany(s => s.Duplicate().Items).ToList(), Parent);
        }

        /// <summary>Groups the shapes (all on one sheet, none inside a group) at the topmost one's z-position.</summary>
        public Shape Group()
        {
            var shapes = Items.ToList();
            if (shapes.Count < 2) throw HostObject.Error("Grouping needs at least two shapes.");
            HostSheet sheet = shapes[0].Sheet;
            if (shapes.Any(s => s.Sheet != sheet || s.Group != null)) throw HostObject.Error("These shapes cannot be grouped.");
            List<Bag> list = sheet.ShapeBags;
            int index = shapes.Max(s => list.IndexOf(s.State)) - shapes.Count + 1;
            var items = list.Where(b => shapes.Any(s => s.State == b)).ToList();
            Bag group = sheet.NewShape(MsoShapeType.msoGroup, "Group", 0, 0, 0, 0);
            group.Remove("Left"); group.Remove("Top"); group.Remove("Width"); group.Remove("Height");
            group["Items"] = items;
            foreach (Bag item in items) { list.Remove(item); item.Views.Clear(); }
            list.Insert(Math.Max(0, index), group);
            foreach (Shape s in shapes) HostSelection.Forget(s);
            return Shape.Of(group, sheet, null);
        }
    }

    public partial class GroupShapes : HostCollection<Shape>
    {
        private readonly Shape group;

        internal GroupShapes(Shape group) : base(group)
        {
            this.group = group;
        }

        internal override IList<Shape> Items { get { return group.ItemBags.Select(b => Shape.Of(b, group.Sheet, group)).ToList(); } }
        internal override string NameOf(Shape item) { return item.Name; }

        public object Parent { get { return group; } }
        [System.Runtime.CompilerServices.IndexerName("Default")]
        public Shape this[object Index] { get { return At(Index); } }
        public Shape Item(object Index) { return At(Index); }

        public ShapeRange Range(object Index)
        {
            var keys = Index is Array ? ((Array)Index).Cast<object>() : new[] { Index };
            return new ShapeRange(keys.Select(At).ToList(), group);
        }
    }

    public partial class PlaceholderFormat : HostObject
    {
        internal PlaceholderFormat(Func<bool, IList<Bag>> bags, object parent) : base(bags, parent) { }

        public PpPlaceholderType Type { get => Get(PpPlaceholderType.ppPlaceholderObject); }
        public MsoShapeType ContainedType { get => Get(MsoShapeType.msoAutoShape); }
        public string Name { get => Get(""); set => Set(value); }
    }

    public partial class Adjustments : IEnumerable
    {
        private readonly List<Bag> values;
        private readonly Shape shape;

        internal Adjustments(List<Bag> values, Shape shape)
        {
            this.values = values;
            this.shape = shape;
        }

        public object Parent { get { return shape; } }

        /// <summary>The stand-in knows no shape geometry: the adjustments are the values written so far.</summary>
        public int Count { get { return values.Count; } }

        [System.Runtime.CompilerServices.IndexerName("Default")]

        public float this[int Index]
        {
            get
            {
                if (Index < 1 || Index > values.Count) throw HostObject.Error("Index into the specified collection is out of bounds.");
                return HostObject.To<float>(values[Index - 1]["Value"]);
            }
            set
            {
                while (values.Count < Index) values.Add(new Bag { { "Value", 0f } });
                // Writing past Count first pads the list with zero values, so any positive index
                // can be set. PowerPoint fixes the number of adjustments by the shape's geometry
                // and rejects an index beyond it.
                values[Index - 1]["Value"] = value;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return values.Select(v => HostObject.To<float>(v["Value"])).ToList().GetEnumerator();
        }
    }

    public partial class FreeformBuilder
    {
        private readonly Shapes shapes;
        private readonly List<Bag> nodes = new List<Bag>();

        internal FreeformBuilder(Shapes shapes, MsoEditingType editingType, float x, float y)
        {
            this.shapes = shapes;
            nodes.Add(new Bag { { "SegmentType", MsoSegmentType.msoSegmentLine }, { "EditingType", editingType }, { "X", x }, { "Y", y } });
        }

        public void AddNodes(MsoSegmentType SegmentType, MsoEditingType EditingType, float X1, float Y1, float X2 = 0, float Y2 = 0, float X3 = 0, float Y3 = 0)
        {
            bool curve = SegmentType == MsoSegmentType.msoSegmentCurve && EditingType == MsoEditingType.msoEditingCorner;
            var points = curve ? new[] { X1, Y1, X2, Y2, X3, Y3 } : new[] { X1, Y1 };
            for (int i = 0; i < points.Length; i += 2)
                nodes.Add(new Bag { { "SegmentType", SegmentType }, { "EditingType", EditingType }, { "X", points[i] }, { "Y", points[i + 1] } });
        }

        public Shape ConvertToShape()
        {
            float left = nodes.Min(n => (float)n["X"]), top = nodes.Min(n => (float)n["Y"]);
            Bag bag = shapes.Sheet.NewShape(MsoShapeType.msoFreeform, "Freeform", left, top,
                nodes.Max(n => (float)n["X"]) - left, nodes.Max(n => (float)n["Y"]) - top);
            bag["Nodes"] = nodes.Select(n => n.Clone()).ToList();
            bag["HasTextFrame"] = MsoTriState.msoTrue;
            bag.Child("Fill")["Visible"] = MsoTriState.msoTrue;
            bag.Child("Line")["Visible"] = MsoTriState.msoTrue;
            return shapes.Sheet.Add(bag);
        }
    }
}
