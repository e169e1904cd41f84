namespace CalvaTia.WindowManagement.Models
{
	// Needed for width/height in XML:
	public enum PaneSize
	{
		Big,
		Medium,
		Small
	}
}
