/*
 * The kind of a warning message; Undefined is the zero default value.
 */
namespace CalvaTia.Proofing.Nodes
{
	public enum WarningType
	{
		Undefined,
		Debug,
		Information,
		Tool,
		Warning,
	} 
}
