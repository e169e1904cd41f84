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
		MelmeTor.Model.DocObj<BitmapSource> Image { get; }
		// Needed for Drag&Drop:		
		MelmeTor.Model.Commands.CommandBase CreateDropCommand(RectF rect);
		// Needed for Undo-Drop:
		MelmeTor.Model.Commands.CommandBase CommandInsertItem { get; }
		bool HasOverlayBorder { get; set; }
	}
}
