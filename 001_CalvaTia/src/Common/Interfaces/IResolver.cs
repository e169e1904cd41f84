namespace CalvaTia.Common.Interfaces
{
	/// <summary>
	/// Writes a corrected value into a target.
	/// </summary>
	public interface IResolver
	{
		bool CanFix(object target, object value);
		void Fix(object target, object value);
	}
}
