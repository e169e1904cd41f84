/*
 * The category of a warning; Undefined is the zero default value.
 */
namespace CalvaTia.Proofing.Warnings
{
	public enum WarningCategory
	{
		Undefined,
		Content,
		Finalization,
		Formatting,
		Layout,
		Master,
		Style,
	}
}
