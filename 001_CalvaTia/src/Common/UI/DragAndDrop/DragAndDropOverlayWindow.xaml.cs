/*
 * Moves, sizes, shows and hides this window to follow a DragAndDropOverlay model. Whenever its
 * DataContext changes, the window attaches to the new model. Changes to the model's size,
 * position, visibility and owner handle are then copied onto the window, each through
 * Execute.Call. Closing the window marks the model as hidden, so the model does not stay flagged
 * visible.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Interop;
using MelmeTor;
using MelmeTor.UI;

namespace CalvaTia.Common.UI.DragAndDrop
{
	/// <summary>
	/// Interaktionslogik für DragAndDropOverlayWindow.xaml
	/// </summary>
	public partial class DragAndDropOverlayWindow : WindowBase
	{
		#region Private Fields
		private DragAndDropOverlay _dragAndDropOverlay;
		#endregion Private Fields

		#region Constructors
		public DragAndDropOverlayWindow()
		{
			InitializeComponent();

			Closing += OnClosing;
			DataContextChanged += OnDataContextChanged;
		}
		#endregion Constructors

		#region Private Methods
		private DragAndDropOverlay DragAndDropOverlay()
		{
			return _dragAndDropOverlay;
		}

		/// <summary>
		/// Handlers come off the old model before the field changes and go on the new one after, so
		/// only one model drives the window; null detaches it.
		/// </summary>
		private void DragAndDropOverlay(DragAndDropOverlay dragAndDropOverlay)
		{
			if (_dragAndDropOverlay.IsNotNull())
			{
				_dragAndDropOverlay.Size.PropertyChanged -= OnSizeDocObjChanged;
				_dragAndDropOverlay.Position.PropertyChanged -= OnPositionDocObjChanged;
				_dragAndDropOverlay.IsVisible.PropertyChanged -= OnVisibleDocObjChanged;
				_dragAndDropOverlay.OwnerHwnd.PropertyChanged -= OnOwnerHwndDocObjChanged;
			}
			
			_dragAndDropOverlay = dragAndDropOverlay;
			
			if (_dragAndDropOverlay.IsNotNull())
			{
				_dragAndDropOverlay.OwnerHwnd.PropertyChanged += OnOwnerHwndDocObjChanged;
				_dragAndDropOverlay.IsVisible.PropertyChanged += OnVisibleDocObjChanged;
				_dragAndDropOverlay.Position.PropertyChanged += OnPositionDocObjChanged;
				_dragAndDropOverlay.Size.PropertyChanged += OnSizeDocObjChanged;
			}
		}

		private void OnPositionDocObjChanged(object sender, PropertyChangedEventArgs e)
		{
			Execute.Call(UpdatePosition);
		}

		private void OnSizeDocObjChanged(object sender, PropertyChangedEventArgs e)
		{
			Execute.Call(UpdateSize);
		}
		
		private void OnOwnerHwndDocObjChanged(object sender, PropertyChangedEventArgs e)
		{
			Execute.Call(UpdateOwner);
		}

		private void OnVisibleDocObjChanged(object sender, PropertyChangedEventArgs e)
		{
			Execute.Call(UpdateVisibility);
		}

		private void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (DragAndDropOverlay().IsNotNull())
			{
				// Setting IsVisible to false keeps the model in step with the closing window and
				// runs UpdateVisibility through the handler.
				DragAndDropOverlay().IsVisible.Value = false;
			}
		}

		private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			DragAndDropOverlay(DataContext as DragAndDropOverlay);
		}

		private void UpdatePosition()
		{
			Left = DragAndDropOverlay().Position.Value.X;
			Top = DragAndDropOverlay().Position.Value.Y;
		}

		private void UpdateSize()
		{
			Width = DragAndDropOverlay().Size.Value.Width;
			Height = DragAndDropOverlay().Size.Value.Height;
		}

		private void UpdateOwner()
		{
			// The owner is a native window handle stored as an int, set by the drag behavior from
			// the PowerPoint window's HWND. It is not a WPF Window, so it is set through
			// WindowInteropHelper.
			new WindowInteropHelper(this).Owner = new IntPtr(DragAndDropOverlay().OwnerHwnd.Value);
		}

		private void UpdateVisibility()
		{
			if (DragAndDropOverlay().IsVisible.Value)
			{
				Show();
			}
			else
			{
				Hide();
			}
		}
		#endregion Private Methods
	}
}
