namespace CalvaTia.Common.Models
{
	public enum LineSpacingUnit
	{
		Point,
		Line,
		// The same values under the plural names some files use.
		Points = Point,
		Lines = Line
	}
}
