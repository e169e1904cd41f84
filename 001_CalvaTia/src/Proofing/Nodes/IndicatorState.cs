/*
 * The highlight state of an indicator; NonHighlighted is the zero default.
 */
namespace CalvaTia.Proofing.Nodes
{
	public enum IndicatorState 
	{
		NonHighlighted,
		NonHighlightedMaster,
		HighlightedNonFixed,
		HighlightedFixed,
	}
}
