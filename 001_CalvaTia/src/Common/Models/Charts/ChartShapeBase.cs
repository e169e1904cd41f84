/*
 * Base classes for wrappers around parts of a PowerPoint chart. Each wrapper locates its owning
 * Chart by climbing Parent links from the wrapped object. It hands UpdateDimensions to the updater
 * its subclass picks, which reads that Chart to set Position and Size. The generic subclass keeps
 * the typed chart object and returns it as UnderlyingObject.
 */
using Microsoft.Office.Interop.PowerPoint;
using MelmeTor.Math;
using MelmeTor.Model;
using MelmeTor;

namespace CalvaTia.Common.Models.Charts
{
    public abstract class ChartShapeBase : ChildShapeBase
    {
        /// <summary>
        /// Each subclass returns the strategy that matches the element's geometry, such as its own
        /// box or the plot area.
        /// </summary>
        protected abstract IChartShapeDimensionsUpdater DimensionsUpdater { get; }
        protected ChartShapeBase(Container container, SlideIndex slideNumber, string designName)
            : base(container, slideNumber, designName)
        {
            // Marks every chart wrapper's parent as a chart, set once here so subclasses need not
            // repeat it.
            ParentType = ParentType.Chart;
        }
        public Chart Chart
        {
            get
            {
                Chart chart = null;
                // Climbs Parent from the wrapped object until it reaches a Chart or the value can
                // no longer be cast; any exception is swallowed, so callers get null instead of an
                // error.
                try
                {
                    dynamic shape = UnderlyingObject;
                    while (Utils.IsCastable(shape) && shape is Chart == false) shape = shape.Parent;
                    chart = shape as Chart;
                }
                catch { }
                return chart;
            }
        }
        public override void UpdateDimensions()
        {
            // Position and Size come only from the chosen updater, so changing DimensionsUpdater
            // changes where the element is placed.
            DimensionsUpdater.Update(this);
        }
    }

    public abstract class ChartShapeBase<T> : ChartShapeBase
    {
        T shape;
        protected ChartShapeBase(Container container, T shape, SlideIndex slideNumber, string designName)
            : base(container, slideNumber, designName)
        {
            Shape = shape;
        }
        public override object UnderlyingObject
        {
            get { return Shape; }
        }
        public T Shape
        {
            get { return shape; }
            protected set { shape = value; }
        }
    }
}
