// Stand-in for the host (PowerPoint), not the real interop: tables (rows, columns, cells with a text
// shape and borders) and the default template of a new presentation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public partial class Table : HostObject
    {
        private readonly Shape shape;

        internal Table(Bag bag, Shape shape) : base(write => new[] { bag }, shape)
        {
            this.shape = shape;
        }

        /// <summary>Rows share the table height and columns the width (100 by 40 points each when no size is given).</summary>
        internal static void Build(Bag shape, int rows, int columns, float width, float height)
        {
            if (rows < 1 || columns < 1) throw Error("A table needs at least one row and one column.");
            float columnWidth = width > 0 ? width / columns : 100f, rowHeight = height > 0 ? height / rows : 40f;
            shape["Width"] = columnWidth * columns;
            shape["Height"] = rowHeight * rows;
            shape["Table"] = new Bag
            {
                { "Columns", Enumerable.Range(0, columns).Select(c => new Bag { { "Width", columnWidth } }).ToList() },
                { "Rows", Enumerable.Range(0, rows).Select(r => new Bag
                    {
                        { "Height", rowHeight },
                        { "Cells", Enumerable.Range(0, columns).Select(c => new Bag { { "Shape", new Bag
                            { { "Type", MsoShapeType.msoAutoShape }, { "HasTextFrame", MsoTriState.msoTrue }, { "Name", "" } } } }).ToList() }
                    }).ToList() }
            };
        }

        internal List<Bag> RowBags { get { return State.List("Rows"); } }
        internal List<Bag> ColumnBags { get { return State.List("Columns"); } }
        internal Shape TableShape { get { return shape; } }

        public object Parent { get { return shape; } }
        public Rows Rows { get { return new Rows(this); } }
        public Columns Columns { get { return new Columns(this); } }
        public bool FirstRow { get => Get(true); set => Set(value); }
        public bool FirstCol { get => Get(false); set => Set(value); }

        public Cell Cell(int Row, int Column)
        {
            if (Row < 1 || Row > RowBags.Count || Column < 1 || Column > ColumnBags.Count)
                throw Error("The cell is outside the table.");
            return new Cell(this, Row, Column);
        }

        /// <summary>Keeps the table shape as big as its rows and columns.</summary>
        internal void Resize()
        {
            shape.State["Width"] = ColumnBags.Sum(c => To<float>(c["Width"]));
            shape.State["Height"] = RowBags.Sum(r => To<float>(r["Height"]));
        }
    }

    public partial class Rows : HostCollection<Row>
    {
        private readonly Table table;

        internal Rows(Table table) : base(table)
        {
            this.table = table;
        }

        internal override IList<Row> Items { get { return table.RowBags.Select((b, i) => new Row(table, i + 1)).ToList(); } }

        [System.Runtime.CompilerServices.IndexerName("Default")]

        public Row this[int Index] { get { return At(Index); } }
        public Row Item(int Index) { return At(Index); }
    }

    public partial class Row : HostObject
    {
        private readonly Table table;
        private readonly int index;

        internal Row(Table table, int index) : base(table.RowBags[index - 1], table)
        {
            this.table = table;
            this.index = index;
        }

        /// <summary>
        /// Setting a height here takes the value as given, and the table shape then grows or
        /// shrinks to match; in PowerPoint a row cannot be made lower than its text needs, but this
        /// stub never looks at the text.
        /// </summary>
        public float Height { get => Get(0f); set { Set(value); table.Resize(); } }
        public CellRange Cells { get { return new CellRange(Enumerable.Range(1, table.ColumnBags.Count).Select(c => new Cell(table, index, c))); } }
    }

    public partial class Columns : HostCollection<Column>
    {
        private readonly Table table;

        internal Columns(Table table) : base(table)
        {
            this.table = table;
        }

        internal override IList<Column> Items { get { return table.ColumnBags.Select((b, i) => new Column(table, i + 1)).ToList(); } }

        [System.Runtime.CompilerServices.IndexerName("Default")]

        public Column this[int Index] { get { return At(Index); } }
        public Column Item(int Index) { return At(Index); }
    }

    public partial class Column : HostObject
    {
        private readonly Table table;
        private readonly int index;

        internal Column(Table table, int index) : base(table.ColumnBags[index - 1], table)
        {
            this.table = table;
            this.index = index;
        }

        public float Width { get => Get(0f); set { Set(value); table.Resize(); } }
        public CellRange Cells { get { return new CellRange(Enumerable.Range(1, table.RowBags.Count).Select(r => new Cell(table, r, index))); } }
    }

    public partial class CellRange : IEnumerable
    {
        private readonly List<Cell> cells;

        internal CellRange(IEnumerable<Cell> cells)
        {
            this.cells = cells.ToList();
        }

        public int Count { get { return cells.Count; } }

        [System.Runtime.CompilerServices.IndexerName("Default")]

        public Cell this[int Index]
        {
            get
            {
                if (Index < 1 || Index > cells.Count) throw HostObject.Error("Index into the specified collection is out of bounds.");
                return cells[Index - 1];
            }
        }

        public IEnumerator GetEnumerator()
        {
            return cells.GetEnumerator();
        }
    }

    public partial class Cell : HostObject
    {
        private readonly Table table;
        private readonly int row, column;

        internal Cell(Table table, int row, int column)
            : base(((List<Bag>)table.RowBags[row - 1]["Cells"])[column - 1], table)
        {
            this.table = table;
            this.row = row;
            this.column = column;
        }

        /// <summary>The cell's text shape, placed where the cell is in the table.</summary>
        public Shape Shape
        {
            get
            {
                Bag bag = State.Child("Shape");
                float[] box = table.TableShape.Box();
                bag["Left"] = box[0] + table.ColumnBags.Take(column - 1).Sum(c => To<float>(c["Width"]));
                bag["Top"] = box[1] + table.RowBags.Take(row - 1).Sum(r => To<float>(r["Height"]));
                bag["Width"] = To<float>(table.ColumnBags[column - 1]["Width"]);
                bag["Height"] = To<float>(table.RowBags[row - 1]["Height"]);
                return Microsoft.Office.Interop.PowerPoint.Shape.Of(bag, table.TableShape.Sheet, null);
            }
        }

        public Borders Borders { get { return new Borders(State.Child("Borders"), this); } }

        /// <summary>The stand-in selects no table cells.</summary>
        public bool Selected { get { return false; } }
    }

    public partial class Borders : IEnumerable
    {
        private readonly Bag bag;
        private readonly Cell cell;

        internal Borders(Bag bag, Cell cell)
        {
            this.bag = bag;
            this.cell = cell;
        }

        public int Count { get { return Enum.GetValues(typeof(PpBorderType)).Length; } }

        [System.Runtime.CompilerServices.IndexerName("Default")]

        public LineFormat this[PpBorderType BorderType]
        {
            get
            {
                Bag border = bag.Child(BorderType.ToString());
                return border.ViewOf(() => new LineFormat(write => new[] { border }, cell));
            }
        }

        public IEnumerator GetEnumerator()
        {
            return Enum.GetValues(typeof(PpBorderType)).Cast<PpBorderType>().Select(t => this[t]).ToList().GetEnumerator();
        }
    }

    /// <summary>The default template of a new presentation: one design with a title and a body placeholder on the
    /// master and four layouts, laid out for the 960 x 540 point slide.</summary>
    internal static class HostTemplate
    {
        internal static void Fill(Presentation presentation)
        {
            foreach (string name in new[] { "Title", "Subject", "Author", "Keywords", "Comments", "Company", "Last Author" })
                presentation.State.Child("Properties")[name] = "";
            presentation.State.Child("Properties")["Creation Date"] = DateTime.Now;
            Design design = presentation.Designs.Add("Office Theme");
            Master master = design.SlideMaster;
            AddPlaceholder(master, PpPlaceholderType.ppPlaceholderTitle);
            AddPlaceholder(master, PpPlaceholderType.ppPlaceholderBody);
            AddPlaceholder(master, PpPlaceholderType.ppPlaceholderSlideNumber);
            AddLayout(master, "Title Slide", PpSlideLayout.ppLayoutCustom, PpPlaceholderType.ppPlaceholderCenterTitle, PpPlaceholderType.ppPlaceholderSubtitle);
            AddLayout(master, "Title and Content", PpSlideLayout.ppLayoutCustom, PpPlaceholderType.ppPlaceholderTitle, PpPlaceholderType.ppPlaceholderObject);
            AddLayout(master, "Title Only", PpSlideLayout.ppLayoutTitleOnly, PpPlaceholderType.ppPlaceholderTitle);
            AddLayout(master, "Blank", PpSlideLayout.ppLayoutBlank);
        }

        private static void AddLayout(Master master, string name, PpSlideLayout kind, params PpPlaceholderType[] placeholders)
        {
            Bag bag = master.PresentationOf.NewLayoutBag(name, kind);
            master.CustomLayouts.Insert(-1, bag);
            CustomLayout layout = CustomLayout.Of(bag, master);
            foreach (PpPlaceholderType type in placeholders.Concat(new[] { PpPlaceholderType.ppPlaceholderSlideNumber })) AddPlaceholder(layout, type);
        }

        internal static void AddPlaceholder(HostSheet sheet, PpPlaceholderType type)
        {
            float[] box;
            string name;
            switch (type)
            {
                case PpPlaceholderType.ppPlaceholderCenterTitle: box = new[] { 120f, 88.4f, 720f, 188f }; name = "Title"; break;
                case PpPlaceholderType.ppPlaceholderSubtitle: box = new[] { 120f, 283.6f, 720f, 130.4f }; name = "Subtitle"; break;
                case PpPlaceholderType.ppPlaceholderTitle: box = new[] { 66f, 28.75f, 828f, 104.4f }; name = "Title"; break;
                case PpPlaceholderType.ppPlaceholderSlideNumber: box = new[] { 678f, 500.5f, 216f, 28.75f }; name = "Slide Number Placeholder"; break;
                default: box = new[] { 66f, 143.75f, 828f, 342.6f }; name = type == PpPlaceholderType.ppPlaceholderBody ? "Text Placeholder" : "Content Placeholder"; break;
            }
            Bag bag = sheet.NewShape(MsoShapeType.msoPlaceholder, name, box[0], box[1], box[2], box[3]);
            bag["Placeholder"] = new Bag { { "Type", type } };
            bag["HasTextFrame"] = MsoTriState.msoTrue;
            bag["AutoShapeType"] = MsoAutoShapeType.msoShapeRectangle;
            sheet.ShapeBags.Add(bag);
        }
    }
}
