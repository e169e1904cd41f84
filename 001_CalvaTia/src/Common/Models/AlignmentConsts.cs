using MelmeTor.Model;

namespace CalvaTia.Common.Models
{
	public static class AlignmentConsts
	{
		/// <summary>
		/// Tolerance in both axes for treating edges as aligned.
		/// </summary>
		public static readonly float MAX_LINE_DIMENSION = 0.0001f; // max distance on the x and y axis to be regarded as aligned
	}
}
