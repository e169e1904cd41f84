/*
 * A default view that registers window contexts and exposes its view object.
 */
namespace CalvaTia.WindowManagement.Models
{
	public interface IDefaultView
	{
		void AddWindowContext(WindowManagement wm, WindowContext wc);
		object View { get; }
		bool CanChange { get; }
	}
}
