/*
 * Updates the dimensions of the given chart shape; the method returns nothing.
 */
namespace CalvaTia.Common.Models.Charts
{
	public interface IChartShapeDimensionsUpdater
	{
		void Update(ChartShapeBase target);
	}
}
