using System.Windows.Media.Imaging;
using CalvaTia.WindowManagement.Models;
using MelmeTor.Math;

namespace CalvaTia.Common.UI.DragAndDrop
{
	public interface IDraggable
	{
		MelmeTor.Model.Container Container { get; }
		WindowContext WindowContext { get; }
		bool IsSupportingDragNDrop { get; }
		// The preview (a DocObj<BitmapSource>) as an object: a WPF type in this signature keeps every draggable from
		// loading where WPF is missing (Mono), though only dragging needs it.
		object Image { get; }
		// Needed for Drag&Drop:		
		MelmeTor.Model.Commands.CommandBase CreateDropCommand(RectF rect);
		// Needed for Undo-Drop:
		MelmeTor.Model.Commands.CommandBase CommandInsertItem { get; }
		bool HasOverlayBorder { get; set; }
	}
}
