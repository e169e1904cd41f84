/*
 * A severity scale from Level1 to Level5, plus Persistent, Ignored and Off; Undefined is zero.
 */
namespace CalvaTia.Proofing.Nodes
{
	public enum WarningLevels
	{
		Undefined,
		Level1,
		Level2,
		Level3,
		Level4,
		Level5,
		Persistent,
		Ignored,
		Off,
	}
}
