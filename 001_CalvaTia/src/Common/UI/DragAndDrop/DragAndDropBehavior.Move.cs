using System.Windows.Input;

namespace CalvaTia.Common.UI.DragAndDrop
{
	public partial class DragAndDropBehavior
	{
		/// <summary>
		/// While a drag runs, the overlay follows the pointer. The cursor shows whether a drop
		/// there is possible: over the slide, and no new slide into the master view.
		/// </summary>
		private void DragAndDropContinue(MouseEventArgs e)
		{
			if (!_doAndDrop)
				return;

			dragAndDropOverlay.Position.Value = DragAndDropWindowPosition(e);
			Mouse.OverrideCursor = IsMouseInsidePowerPoint(e) && !CheckIsNewSlide() ? Cursors.Hand : Cursors.No;
		}
	}
}
