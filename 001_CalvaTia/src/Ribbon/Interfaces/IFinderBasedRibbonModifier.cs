/*
 * A ribbon modifier that also exposes the finder for its target element.
 */
namespace CalvaTia.Ribbon.Interfaces
{
	public interface IFinderBasedRibbonModifier : IRibbonModifier
	{
		IXElementFinder Finder { get; }
	}
}
