namespace CalvaTia.Common.Models
{
	public enum LineSpacingUnit
	{
		Point,
		Line
	}
}
