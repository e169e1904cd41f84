/*
 * Lets a user drag an item shown in a Border onto the PowerPoint slide pane, with a preview
 * following the mouse, and inserts the item where it is released. The border's DataContext must be
 * an IDraggable that supplies the image, window context and drop command. All instances share one
 * static overlay model and window; the behavior writes the model and the window follows it. Button
 * up always tears the preview down, and drops only if a drag was running and the mouse is over the
 * slide.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Common.Models;
using CalvaTia.Library.Commands;
using CalvaTia.Library.Models;
using CalvaTia.PptApi;
using CalvaTia.PptApi.Extensions;
using CalvaTia.WindowManagement.Models;
using MelmeTor;
using MelmeTor.Logging;
using MelmeTor.Math;
using MelmeTor.Model;
using MelmeTor.UI;
using MelmeTor.UI.Behaviors;
using MelmeTor.UI.Converter;

namespace CalvaTia.Common.UI.DragAndDrop
{
	public partial class DragAndDropBehavior : Behavior<Border>
	{
		#region Private Fields
		/// <summary>
		/// True between a drag start and DragAndDropEnd; button up reads it to decide whether to
		/// drop.
		/// </summary>
		private bool _doAndDrop;
		private Point _clickPoint;
		
		/// <summary>
		/// Slide master width and height in slide units, taken at drag start as the bounds for the
		/// drop test.
		/// </summary>
		private PointF _pptSize;
		#endregion Private Fields

		#region Private Static Fields
		private static readonly DragAndDropOverlayWindow dragAndDropOverlayWindow;
		private static readonly DragAndDropOverlay dragAndDropOverlay;
		#endregion Private Static Fields

		#region Static Constructors
		/// <summary>
		/// The overlay model gets its own new Container and is bound to the window once, here; each
		/// drag only changes model values.
		/// </summary>
		static DragAndDropBehavior()
		{
			dragAndDropOverlay = new DragAndDropOverlay(new Container());
			dragAndDropOverlayWindow = new DragAndDropOverlayWindow { DataContext = dragAndDropOverlay };
		}
		#endregion Static Constructors

		#region Public Methods
		public PointF ScreenToPpt(Point point)
		{
			var converter = new ScreenToPptConverter(DataContext.WindowContext);
			return converter.Convert(point.ToPointF());
		}
		#endregion Public Methods

		#region Protected Methods
		protected override void OnAttached()
		{
			base.OnAttached();

			AssociatedObject.MouseLeftButtonDown += OnAssociatedObjectMouseLeftButtonDown;
			AssociatedObject.MouseLeftButtonUp += OnAssociatedObjectMouseLeftButtonUp;
			AssociatedObject.MouseMove += OnAssociatedObjectMouseMove;
		}

		protected override void OnDetaching()
		{
			base.OnDetaching();

			AssociatedObject.MouseMove -= OnAssociatedObjectMouseMove;
			AssociatedObject.MouseLeftButtonUp -= OnAssociatedObjectMouseLeftButtonUp;
			AssociatedObject.MouseLeftButtonDown -= OnAssociatedObjectMouseLeftButtonDown;
		}
		#endregion Protected Methods

		#region Private Methods
        	private void OnAssociatedObjectMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			Execute.Call(() => DragAndDropBegin(e));
		}


		private void OnAssociatedObjectMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			Execute.Call(() =>
			{
				// The flag is read before DragAndDropEnd clears it; otherwise the drop would never
				// run.
				var wasDragging = _doAndDrop;
				DragAndDropEnd();
				if (wasDragging && IsMouseInsidePowerPoint(e))
				{
					DragAndDropExecuteDrop(e);
				}
			});
		}

		private void OnAssociatedObjectMouseMove(object sender, MouseEventArgs e)
		{
			Execute.Call(() => DragAndDropContinue(e));
		}

		private void DragAndDropBegin(MouseEventArgs e)
		{
			if (DataContext.IsSupportingDragNDrop)
			{
				_doAndDrop = true;

				// The flag is set before these steps. Any exception is logged and undone through
				// DragAndDropEnd, which hides the overlay and releases the mouse.
				try
				{
					PrepareSlidePane();
					DragAndDropInitDragAndDropOverlay(e);
					_pptSize = new PointF(DataContext.WindowContext.Presentation.SlideMaster.Width, DataContext.WindowContext.Presentation.SlideMaster.Height);
					Mouse.OverrideCursor = Cursors.Hand;
					AssociatedObject.CaptureMouse();
				}
				catch (Exception ex)
				{
					Logger.LogException(ex);
					DragAndDropEnd();
				}
			}
		}

		private void PrepareSlidePane()
		{
			if (DataContext.Container.ComponentByType<PptApi.PptApi>().Application.IsSlideSorterView())
			{
				DataContext.WindowContext.Window.ViewType = PpViewType.ppViewNormal;
			}
			DataContext.WindowContext.Window.ActivateSlidePane();
		}

		private void DragAndDropInitDragAndDropOverlay(MouseEventArgs e)
		{
			// Size must be set before Position, because DragAndDropWindowPosition centres the
			// overlay using the stored size. IsVisible comes last, so the window appears already
			// sized, placed and owned.
			dragAndDropOverlay.Size.Value = DragAndDropWindowSize(DataContext.WindowContext, DataContext);
			dragAndDropOverlay.Position.Value = DragAndDropWindowPosition(e);
			dragAndDropOverlay.ImageSource.Value = ((DocObj<System.Windows.Media.Imaging.BitmapSource>)DataContext.Image).Value;
			dragAndDropOverlay.HasBorder.Value = DataContext.HasOverlayBorder;
			dragAndDropOverlay.OwnerHwnd.Value = DataContext.WindowContext.Window.HWND;
			
			dragAndDropOverlay.IsVisible.Value = true;
		}

		private void DragAndDropEnd()
		{
			_doAndDrop = false;

			// temp Bild entladen
			dragAndDropOverlay.ImageSource.Value = null;
			dragAndDropOverlay.IsVisible.Value = false;
			Mouse.OverrideCursor = Cursors.Arrow;
			AssociatedObject.ReleaseMouseCapture();
		}

		private void DragAndDropExecuteDrop(MouseEventArgs e)
		{
			// Position der Maus
			var point = ScreenToPpt(e);
			// The drop rectangle starts at the overlay's top-left corner rather than at the mouse
			// point, so the item lands where the preview was shown. Its width and height are the
			// overlay size divided by the preview zoom, converted back through
			// PointToPixelConverter.
			var pixelSize = new PreviewZoomCalculator(DataContext.WindowContext).Calculate();

			var size = new PointToPixelConverter();
			
			DataContext.CreateDropCommand(new RectF(point.X, point.Y,(float)size.ConvertBack((float)dragAndDropOverlay.Size.Value.Width / pixelSize.X, null, null, null),(float) size.ConvertBack((float)dragAndDropOverlay.Size.Value.Height / pixelSize.Y,null,null,null))).Execute(null);
		}

		private static Size DragAndDropWindowSize(WindowContext windowContext, IDraggable draggable)
		{
			var imageSource = ((DocObj<System.Windows.Media.Imaging.BitmapSource>)draggable.Image).Value;
			if (draggable is LibrarySlide)
			{
				// Library slides get a preview 126 wide that keeps the image's aspect ratio, so a
				// 1920 by 1080 image gives 126 by 70.875. Other items are scaled by the preview
				// zoom.
				return new Size(126, 126 / imageSource.Width * imageSource.Height);
			}
			else
			{
				var zoomCalculator = new PreviewZoomCalculator(windowContext);
				var zoom = zoomCalculator.Calculate();
				return new Size(imageSource.Width * zoom.X, imageSource.Height * zoom.Y);
			}
		}

		private Point DragAndDropWindowPosition(MouseEventArgs e)
		{
			var point = MousePositionScreenPosition(e);
			// Centres the overlay on the mouse: with the mouse at 500,300 and a 126 by 70 overlay,
			// the top-left is 437,265.
			return new Point(point.X - dragAndDropOverlay.Size.Value.Width / 2, point.Y - dragAndDropOverlay.Size.Value.Height / 2);
		}

		private PointF ScreenToPpt(MouseEventArgs e)
		{
			return ScreenToPpt(DragAndDropWindowPosition(e));
		}

		private Point MousePositionScreenPosition(MouseEventArgs e)
		{
			// Dividing by the screen scaling puts the point in the same units as the overlay
			// window's Left and Top.
			return AssociatedObject.PointToScreen(e.GetPosition(AssociatedObject)).Div(ScreenUtils.ScreenScalingFast());
		}

		private bool CheckIsNewSlide()
		{
			return DataContext.CommandInsertItem is CommandInsertSlide && DataContext.WindowContext.Window.IsMasterView();
		}

		private bool DetectDrag(Point point)
		{
			return
				(Math.Abs(point.X - _clickPoint.X) > SystemParameters.MinimumHorizontalDragDistance) ||
				(Math.Abs(point.Y - _clickPoint.Y) > SystemParameters.MinimumVerticalDragDistance);
		}

		private bool IsMouseInsidePowerPoint(MouseEventArgs e)
		{
			var position = MousePositionScreenPosition(e);
			var point = ScreenToPpt(position);
			// Uses the real mouse point, not the overlay corner, and checks it against zero to the
			// slide master width and height captured at drag start.
			return new Range<float>(0, _pptSize.X).Contains(point.X) && new Range<float>(0, _pptSize.Y).Contains(point.Y);
		}

		private IDraggable DataContext
		{
			get { return AssociatedObject.DataContext as IDraggable; }
		}
		#endregion Private Methods
	}
}
