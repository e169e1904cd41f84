/*
 * Maps two flags to SubSuperscript; superscript wins when both are true, neither gives None.
 */
namespace CalvaTia.Common.Models {
	public static class SubSuperscriptUtils {
		public static SubSuperscript Create(bool superscript, bool subscript) {
			if (superscript) {
				return SubSuperscript.Superscript;
			} else if (subscript) {
				return SubSuperscript.Subscript;
			} else {
				return SubSuperscript.None;
			}
		}
	}
}
