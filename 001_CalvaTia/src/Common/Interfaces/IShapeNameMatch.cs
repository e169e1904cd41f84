namespace CalvaTia.Common.Interfaces
{
	/// <summary>
	/// A shape that decides by name whether another shape corresponds to it.
	/// </summary>
	public interface IShapeNameMatch
	{
		bool IsNameMatch(IShape shape);
	}
}
