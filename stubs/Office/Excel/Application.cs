// Stand-in for the host (Excel), not the real interop: an Excel instance with its workbooks, kept in memory.
// A job or a test makes an instance, adds or opens workbooks and fills their cells and chart objects; the
// add-in finds the running instances through Application.Running, as it would find them in the running
// object table. SaveAs writes a workbook's state as XML, Open reads it back.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        static readonly List<Application> running = new List<Application>();

        public Application()
        {
            Workbooks = new Workbooks(this);
            lock (running) running.Add(this);
        }

        /// <summary>The Excel instances started and not yet quit, oldest first.</summary>
        public static IList<Application> Running
        {
            get { lock (running) return running.ToList(); }
        }

        public Workbooks Workbooks { get; private set; }

        internal Workbook Active;

        public Workbook ActiveWorkbook
        {
            get { return Active ?? Workbooks.Items.LastOrDefault(); }
        }

        /// <summary>The active workbook's active sheet, a Worksheet; null with no workbook open.</summary>
        public dynamic ActiveSheet
        {
            get { return ActiveWorkbook == null ? null : ActiveWorkbook.ActiveSheet; }
        }

        /// <summary>What Select made the selection: a Range or a ChartObject.</summary>
        public dynamic Selection { get; internal set; }

        /// <summary>The first cell of the selected range; null while a chart is selected.</summary>
        public Range ActiveCell
        {
            get { var range = Selection as Range; return range == null ? null : range.Cells[1, 1]; }
        }

        /// <summary>The chart of the selected chart object; null otherwise.</summary>
        public Chart ActiveChart
        {
            get { var chartObject = Selection as ChartObject; return chartObject == null ? null : chartObject.Chart; }
        }

        public void Quit()
        {
            Workbooks.Items.Clear();
            Active = null;
            Selection = null;
            lock (running) running.Remove(this);
        }
    }

    public class Workbooks : IEnumerable
    {
        internal readonly List<Workbook> Items = new List<Workbook>();
        readonly Application application;

        internal Workbooks(Application application)
        {
            this.application = application;
        }

        public int Count { get { return Items.Count; } }

        /// <summary>1-based position or workbook name.</summary>
        public Workbook this[object Index]
        {
            get
            {
                var name = Index as string;
                var found = name != null ? Items.FirstOrDefault(w => w.Name == name)
                                         : Items.ElementAtOrDefault(System.Convert.ToInt32(Index) - 1);
                if (found == null) throw HostObject.Error("Subscript out of range");
                return found;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return Items.ToList().GetEnumerator();
        }

        /// <summary>A new workbook with one empty worksheet.</summary>
        public Workbook Add()
        {
            var state = new Bag();
            state["Name"] = "Book" + (Items.Count + 1);
            state.List("Sheets").Add(new Bag { { "Name", "Sheet1" } });
            return Adopt(new Workbook(state, application));
        }

        /// <summary>Reads a workbook that SaveAs wrote.</summary>
        public Workbook Open(string Filename)
        {
            var path = Path.GetFullPath(Filename);
            if (!File.Exists(path)) throw HostObject.Error("'" + Filename + "' could not be found.");
            var state = Bag.FromXml(XElement.Load(path));
            state["Name"] = Path.GetFileName(path);
            state["FullName"] = path;
            return Adopt(new Workbook(state, application));
        }

        Workbook Adopt(Workbook workbook)
        {
            Items.Add(workbook);
            application.Active = workbook;
            return workbook;
        }
    }
}
