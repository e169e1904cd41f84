// Stand-in for the host (PowerPoint), not the real interop: the chart of a chart shape, and AddChart2, which
// makes a chart shape (a chart with no series until SeriesCollection().NewSeries() adds them).
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public partial class Shape
    {
        public MsoTriState HasChart { get { return State.ContainsKey("Chart") ? MsoTriState.msoTrue : MsoTriState.msoFalse; } }

        public Chart Chart
        {
            get
            {
                if (HasChart != MsoTriState.msoTrue) throw Error("This member can only be accessed for a chart object.");
                return Sub("Chart", bags => new Chart(bags, this));
            }
        }
    }

    public partial class Shapes
    {
        public Shape AddChart2(int Style, XlChartType Type, float Left, float Top, float Width, float Height)
        {
            Bag bag = Sheet.NewShape(MsoShapeType.msoChart, "Chart", Left, Top, Width, Height);
            bag.Child("Chart")["ChartType"] = Type;
            return Sheet.Add(bag);
        }
    }
}
