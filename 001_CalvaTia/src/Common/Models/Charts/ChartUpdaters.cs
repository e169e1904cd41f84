/*
 * Strategies that turn a chart element's chart-relative geometry into slide coordinates. Each adds
 * the offsets of the containing slide shape, the chart area and the element's own box. The three
 * differ only in the box they use: the element's own, the plot area, or the strip below the
 * category axis.
 */
using Microsoft.Office.Interop.PowerPoint;
using MelmeTor;
using MelmeTor.Math;
using MelmeTor.Patterns;

namespace CalvaTia.Common.Models.Charts
{
    public class ShapeDimensionsUpdater : Singleton<ShapeDimensionsUpdater>, IChartShapeDimensionsUpdater
    {
        public void Update(ChartShapeBase target)
        {
            // Relies on target deriving from PositionedChartShapeBase for ShapePosition and
            // ShapeSize.
            var shape = target.Chart.Parent as Shape;
            var chartArea = target.Chart.ChartArea;
            var shapePosition = (target as PositionedChartShapeBase).ShapePosition;
            // For example, shape Left 100, chart area Left 5 and element X 30 give slide X 135; Y
            // is summed the same way.
            target.Position = new PointF(shape.Left + chartArea.Left + shapePosition.X,
                                                        shape.Top + chartArea.Top + shapePosition.Y);
            target.Size = (target as PositionedChartShapeBase).ShapeSize;
        }
    }

    public class PlotAreaDimensionsUpdater : Singleton<PlotAreaDimensionsUpdater>, IChartShapeDimensionsUpdater
    {
        public void Update(ChartShapeBase target)
        {
            var shape = target.Chart.Parent as Shape;
            var chartArea = target.Chart.ChartArea;
            var plotArea = target.Chart.PlotArea;

            // Offsets add up the same way, but with the plot area's corner in place of the
            // element's own.
            target.Position = new PointF(shape.Left + chartArea.Left + plotArea.Left,
                                                        shape.Top + chartArea.Top + plotArea.Top);
            target.Size = new PointF(plotArea.Width, plotArea.Height);


        }
    }

    public class DataTableDimensionsUpdater : Singleton<DataTableDimensionsUpdater>, IChartShapeDimensionsUpdater
    {
        public void Update(ChartShapeBase target)
        {
            var shape = Utils.ToCast<Shape>(target.Chart.Parent);
            var chartArea = Utils.ToCast<ChartArea>(target.Chart.ChartArea);
            // The primary category axis is read as a dynamic object, so its Top is resolved when
            // the code runs.
            dynamic axisCategory = Utils.ToDynamic(target.Chart.Axes(XlAxisType.xlCategory, XlAxisGroup.xlPrimary));
            var plotArea = Utils.ToCast<PlotArea>(target.Chart.PlotArea);

            target.Position = new PointF((float)(shape.Left + chartArea.Left + plotArea.Left),
                                                        (float)(shape.Top + chartArea.Top + axisCategory.Top));
            // Height drops the span above the axis. With plot Top 20, Height 200 and axis Top 180,
            // the height is 200 - (180 - 20) = 40.
            target.Size = new PointF((float)plotArea.Width, (float)(plotArea.Height - (axisCategory.Top - plotArea.Top)));
        }
    }
}
