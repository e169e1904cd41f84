namespace CalvaTia.Common.Interfaces
{
	/// <summary>
	/// A node that the navigator can show and step to.
	/// </summary>
	public interface INavigatorContent
	{
		bool IsNavigatable { get; }
	}
}
