// Stand-in for the host (Excel), not the real interop: a workbook, its worksheets, cell ranges and chart
// objects, kept in memory. Cells hold plain values; Text shows a value as text, with no number formats.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Excel
{
    public class Workbook : HostObject
    {
        internal Workbook(Bag state, Application application) : base(state, application)
        {
            Application = application;
            Worksheets = new Sheets(this);
        }

        internal Application Application { get; private set; }
        public object Parent { get { return Application; } }
        public string Name { get { return Get<string>(); } }
        public string FullName { get { return Get(Name); } }
        /// <summary>The folder the workbook was saved in; empty for a workbook never saved.</summary>
        public string Path { get { return State.ContainsKey("FullName") ? System.IO.Path.GetDirectoryName(FullName) : string.Empty; } }
        public Sheets Worksheets { get; private set; }

        internal Worksheet Active;
        public dynamic ActiveSheet { get { return Active ?? Worksheets.Items.FirstOrDefault(); } }
        /// <summary>The built-in document properties (Title, Author, Last Save Time, ...) kept with the workbook.</summary>
        public dynamic BuiltinDocumentProperties { get { return new DocumentProperties(State.Child("Properties"), this); } }

        public void SaveAs(object Filename)
        {
            var path = System.IO.Path.GetFullPath((string)Filename);
            State["FullName"] = path;
            State["Name"] = System.IO.Path.GetFileName(path);
            State.Child("Properties")["Last Save Time"] = DateTime.Now;
            // The workbook's state is written as XML whatever the file name's extension. Excel
            // writes a real workbook file format.
            State.ToXml("workbook").Save(path);
        }

        /// <summary>Writes the workbook when SaveChanges is true, then closes it.</summary>
        public void Close(object SaveChanges = null, object Filename = null, object RouteWorkbook = null)
        {
            // When SaveChanges is omitted or is not a bool, the workbook closes unsaved without
            // asking. Excel asks the user first when the workbook has unsaved changes.
            if (SaveChanges is bool && (bool)SaveChanges)
                SaveAs(Filename is string ? Filename : FullName);
            Application.Workbooks.Items.Remove(this);
            if (Application.Active == this) Application.Active = null;
            if (Application.Selection is Range && (Application.Selection as Range).Worksheet.Workbook == this
                || Application.Selection is ChartObject && (Application.Selection as ChartObject).Worksheet.Workbook == this)
                Application.Selection = null;
        }
    }

    public class Sheets : IEnumerable
    {
        readonly Workbook workbook;

        internal Sheets(Workbook workbook)
        {
            this.workbook = workbook;
        }

        internal List<Worksheet> Items
        {
            get { return workbook.State.List("Sheets").Select(b => b.ViewOf(() => new Worksheet(b, workbook))).ToList(); }
        }

        public int Count { get { return Items.Count; } }

        /// <summary>1-based position or sheet name; the sheet is a Worksheet.</summary>
        public object this[object Index]
        {
            get
            {
                var name = Index as string;
                // Names are compared case-sensitively here. Excel matches sheet names without
                // regard to case, so a name like "sheet1" finds "Sheet1" in Excel but not here.
                var found = name != null ? Items.FirstOrDefault(s => s.Name == name)
                                         : Items.ElementAtOrDefault(Convert.ToInt32(Index) - 1);
                if (found == null) throw HostObject.Error("Subscript out of range");
                return found;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return Items.GetEnumerator();
        }

        /// <summary>Appends an empty worksheet.</summary>
        public object Add()
        {
            // The new sheet is not made the active sheet. Excel activates a sheet added this way.
            var state = new Bag { { "Name", "Sheet" + (Count + 1) } };
            workbook.State.List("Sheets").Add(state);
            return new Worksheet(state, workbook);
        }
    }

    public class Worksheet : HostObject
    {
        internal Worksheet(Bag state, Workbook workbook) : base(state, workbook)
        {
            Workbook = workbook;
        }

        internal Workbook Workbook { get; private set; }
        public object Parent { get { return Workbook; } }
        public string Name { get { return Get<string>(); } set { Set(value); } }
        internal Bag CellValues { get { return State.Child("Cells"); } }

        /// <summary>All cells of the sheet; index them with [row, column].</summary>
        public Range Cells { get { return new Range(this, 1, 1, 1048576, 16384); } }

        /// <summary>A range by address ("B2", "A1:C3") or the box spanned by two cells or ranges.</summary>
        public Range get_Range(object Cell1, object Cell2 = null)
        {
            Range first = Cell1 as Range ?? Parse((string)Cell1);
            if (Cell2 == null || Cell2 is Missing) return first;
            Range last = Cell2 as Range ?? Parse((string)Cell2);
            return new Range(this, Math.Min(first.Row, last.Row), Math.Min(first.Column, last.Column),
                Math.Max(first.LastRow, last.LastRow), Math.Max(first.LastColumn, last.LastColumn));
        }

        Range Parse(string address)
        {
            var match = Regex.Match(address.Replace("$", string.Empty).ToUpperInvariant(), @"^([A-Z]+)(\d+)(?::([A-Z]+)(\d+))?$");
            if (!match.Success) throw HostObject.Error("Exception from HRESULT: 0x800A03EC");
            int row = int.Parse(match.Groups[2].Value), column = ColumnNumber(match.Groups[1].Value);
            return match.Groups[3].Success
                ? get_Range(new Range(this, row, column, row, column), Parse(match.Groups[3].Value + match.Groups[4].Value))
                : new Range(this, row, column, row, column);
        }

        static int ColumnNumber(string letters)
        {
            return letters.Aggregate(0, (number, letter) => number * 26 + letter - 'A' + 1);
        }

        /// <summary>The sheet's ChartObjects collection, or with an index (1-based or name) one chart object.</summary>
        public object ChartObjects(object Index = null)
        {
            var all = new ChartObjects(this);
            return Index == null || Index is Missing ? (object)all : all.Item(Index);
        }

        public void Activate()
        {
            Workbook.Active = this;
            Workbook.Application.Active = Workbook;
        }
    }

    public class Range : IEnumerable
    {
        internal Range(Worksheet worksheet, int row, int column, int lastRow, int lastColumn)
        {
            Worksheet = worksheet;
            Row = row;
            Column = column;
            LastRow = lastRow;
            LastColumn = lastColumn;
        }

        public Worksheet Worksheet { get; private set; }
        public object Parent { get { return Worksheet; } }
        public int Row { get; private set; }
        public int Column { get; private set; }
        internal int LastRow { get; private set; }
        internal int LastColumn { get; private set; }
        public int Count { get { return (LastRow - Row + 1) * (LastColumn - Column + 1); } }

        /// <summary>Puts a picture of the range on the clipboard, sized by Excel's default cells (48 x 15 points).</summary>
        public object CopyPicture(XlPictureAppearance Appearance = XlPictureAppearance.xlScreen, XlCopyPictureFormat Format = XlCopyPictureFormat.xlPicture)
        {
            // Appearance and Format are ignored here, and only a size is handed to the clipboard.
            // Excel renders the range differently for screen or printer and as bitmap or picture.
            PowerPoint.HostClipboard.CopyPicture((LastColumn - Column + 1) * 48f, (LastRow - Row + 1) * 15f);
            return true;
        }

        /// <summary>A cell counted from this range's top left corner, both 1-based.</summary>
        public Range this[object RowIndex, object ColumnIndex]
        {
            get
            {
                int row = Row + Convert.ToInt32(RowIndex) - 1, column = Column + Convert.ToInt32(ColumnIndex) - 1;
                return new Range(Worksheet, row, column, row, column);
            }
        }

        public Range Cells { get { return this; } }

        public string Address
        {
            get
            {
                var first = "$" + Letters(Column) + "$" + Row;
                return Count == 1 ? first : first + ":$" + Letters(LastColumn) + "$" + LastRow;
            }
        }

        static string Letters(int column)
        {
            var letters = string.Empty;
            for (; column > 0; column = (column - 1) / 26)
                letters = (char)('A' + (column - 1) % 26) + letters;
            return letters;
        }

        IEnumerable<Range> Each()
        {
            for (int row = Row; row <= LastRow; row++)
                for (int column = Column; column <= LastColumn; column++)
                    yield return new Range(Worksheet, row, column, row, column);
        }

        public IEnumerator GetEnumerator()
        {
            return Each().GetEnumerator();
        }

        string Key { get { return "R" + Row + "C" + Column; } }

        /// <summary>One cell's value, or for several cells a 1-based [rows, columns] array of values.</summary>
        public object Value2
        {
            get
            {
                object value;
                if (Count == 1)
                    return Worksheet.CellValues.TryGetValue(Key, out value) ? value : null;
                var values = Array.CreateInstance(typeof(object), new[] { LastRow - Row + 1, LastColumn - Column + 1 }, new[] { 1, 1 });
                foreach (Range cell in Each())
                    values.SetValue(cell.Value2, cell.Row - Row + 1, cell.Column - Column + 1);
                return values;
            }
            set
            {
                var values = value as Array;
                foreach (Range cell in Each())
                {
                    object item = values == null ? value
                        : values.GetValue(values.GetLowerBound(0) + cell.Row - Row, values.GetLowerBound(1) + cell.Column - Column);
                    if (item == null) Worksheet.CellValues.Remove(cell.Key);
                    else Worksheet.CellValues[cell.Key] = item;
                }
            }
        }

        /// <summary>The value as text; for several cells the common text, or null when they differ.</summary>
        public object Text
        {
            get
            {
                var texts = Each().Select(cell => Convert.ToString(cell.Value2, CultureInfo.CurrentCulture)).Distinct().Take(2).ToList();
                return texts.Count == 1 ? texts[0] : null;
            }
        }

        public object Select()
        {
            Worksheet.Activate();
            Worksheet.Workbook.Application.Selection = this;
            return true;
        }
    }

    public class ChartObjects : IEnumerable
    {
        readonly Worksheet worksheet;

        internal ChartObjects(Worksheet worksheet)
        {
            this.worksheet = worksheet;
        }

        List<ChartObject> Items
        {
            get { return worksheet.State.List("ChartObjects").Select(b => b.ViewOf(() => new ChartObject(b, worksheet))).ToList(); }
        }

        public int Count { get { return Items.Count; } }

        /// <summary>1-based position or chart object name.</summary>
        public object Item(object Index)
        {
            var name = Index as string;
            var found = name != null ? Items.FirstOrDefault(c => c.Name == name) : Items.ElementAtOrDefault(Convert.ToInt32(Index) - 1);
            if (found == null) throw HostObject.Error("Unable to get the Item property of the ChartObjects class");
            return found;
        }

        public IEnumerator GetEnumerator()
        {
            return Items.GetEnumerator();
        }

        public ChartObject Add(double Left, double Top, double Width, double Height)
        {
            var state = new Bag { { "Name", "Chart " + (Count + 1) }, { "Left", Left }, { "Top", Top }, { "Width", Width }, { "Height", Height } };
            worksheet.State.List("ChartObjects").Add(state);
            return new ChartObject(state, worksheet);
        }
    }

    public class ChartObject : HostObject
    {
        internal ChartObject(Bag state, Worksheet worksheet) : base(state, worksheet)
        {
            Worksheet = worksheet;
            Chart = new Chart(this);
        }

        internal Worksheet Worksheet { get; private set; }
        public object Parent { get { return Worksheet; } }
        public string Name { get { return Get<string>(); } set { Set(value); } }
        public Chart Chart { get; private set; }

        public object Select(object Replace = null)
        {
            Worksheet.Activate();
            Worksheet.Workbook.Application.Selection = this;
            return true;
        }
    }

    public class Chart
    {
        internal Chart(ChartObject chartObject)
        {
            Parent = chartObject;
        }

        /// <summary>The ChartObject that holds the chart.</summary>
        public object Parent { get; private set; }

        /// <summary>Puts a picture of the chart, the size of its ChartObject, on the clipboard.</summary>
        public void CopyPicture(XlPictureAppearance Appearance = XlPictureAppearance.xlScreen, XlCopyPictureFormat Format = XlCopyPictureFormat.xlPicture)
        {
            var chartObject = (ChartObject)Parent;
            // Appearance and Format are ignored here, as in Range.CopyPicture. Excel uses them to
            // choose how the chart is rendered.
            PowerPoint.HostClipboard.CopyPicture(Convert.ToSingle(chartObject.State["Width"]), Convert.ToSingle(chartObject.State["Height"]));
        }
    }

    public enum XlPictureAppearance { xlScreen = 1, xlPrinter = 2 }

    public enum XlCopyPictureFormat { xlBitmap = 2, xlPicture = -4147 }
}
