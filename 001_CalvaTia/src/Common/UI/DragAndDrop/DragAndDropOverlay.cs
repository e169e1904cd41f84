/*
 * Holds the drag preview's state as separate observable DocObj values, each built on the container
 * passed in. The drag behavior writes these values, and the overlay window reacts to changes in
 * size, position, visibility and owner.
 */
using System.Windows;
using System.Windows.Media;
using MelmeTor.Extensions;
using MelmeTor.Logging;
using MelmeTor.Model;

namespace CalvaTia.Common.UI.DragAndDrop
{
	public class DragAndDropOverlay : ModelBase
	{
		#region Public Properties
		public DocObj<bool> HasBorder { get; private set; }
		public DocObj<ImageSource> ImageSource { get; private set; }
		public DocObj<Point> Position { get; private set; }
		public DocObj<Size> Size { get; private set; }
		public DocObj<bool> IsVisible { get; private set; }
		public DocObj<int> OwnerHwnd { get; private set; }
		#endregion Public Properties

        #region Constructors
        public DragAndDropOverlay(Container container) : base(container)
		{
			HasBorder = new DocObj<bool>(container);
			ImageSource = new DocObj<ImageSource>(container);
			Position = new DocObj<Point>(container);
			Size = new DocObj<Size>(container);
			IsVisible = new DocObj<bool>(container);
			OwnerHwnd = new DocObj<int>(container);
		}
        #endregion Constructors
    }
}
