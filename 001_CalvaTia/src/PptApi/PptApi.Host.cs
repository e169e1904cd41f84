using CalvaTia.PptApi.Extensions;
using Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.PptApi
{
	/// <summary>
	/// The part of PptApi that joins the host application: its event subscriptions, the attached
	/// presentation, the end of an undo step and the active window's selection and view.
	/// </summary>
	public partial class PptApi
	{
		/// <summary>
		/// Runs on the UI thread (see ApplicationHandlersAttach). Without an application, as with
		/// the container-only constructor, there is nothing to subscribe to.
		/// </summary>
		private void ApplicationHandlersAttachInsideUI()
		{
			if (Application == null) return;
			Application.WindowActivate += Application_WindowActivateHandler;
			Application.WindowDeactivate += Application_WindowDeactivateHandler;
			Application.PresentationClose += Application_PresentationCloseHandler;
			Application.PresentationNewSlide += Application_PresentationNewSlideHandler;
			Application.SlideSelectionChanged += Application_SlideSelectionChangedHandler;
			Application.PresentationSave += Application_PresentationSaveHandler;
			Application.WindowSelectionChange += Application_WindowSelectionChangeHandler;
			Application.PresentationPrint += Application_PresentationPrintHandler;
		}

		private void ApplicationHandlersDetachInsideUI()
		{
			if (Application == null) return;
			Application.WindowActivate -= Application_WindowActivateHandler;
			Application.WindowDeactivate -= Application_WindowDeactivateHandler;
			Application.PresentationClose -= Application_PresentationCloseHandler;
			Application.PresentationNewSlide -= Application_PresentationNewSlideHandler;
			Application.SlideSelectionChanged -= Application_SlideSelectionChangedHandler;
			Application.PresentationSave -= Application_PresentationSaveHandler;
			Application.WindowSelectionChange -= Application_WindowSelectionChangeHandler;
			Application.PresentationPrint -= Application_PresentationPrintHandler;
		}

		/// <summary>
		/// Makes the presentation of the window just activated the one whose slides
		/// SlideExtensions.RecheckCount counts.
		/// </summary>
		private void PresentationAttach(Presentation presentation)
		{
			SlideExtensions.AttachedPresentation = presentation;
		}

		/// <summary>
		/// Closes the undo step that StartUndo opened, so later changes no longer join it. As for
		/// StartUndo, versions before 2010 have no undo entries and nothing happens.
		/// </summary>
		public virtual void EndUndo()
		{
			if (PPTVersion >= PPTVersions.VERSION_2010)
			{
				Application.ActivePresentation.SetUndoText(null);
				Application.StartNewUndoEntry();
			}
		}

		public virtual Selection Selection
		{
			get { return Application.ActiveWindow.Selection; }
		}

		/// <summary>
		/// Selects the active window's selected shapes again through the application, so the next
		/// copy takes what the window holds.
		/// </summary>
		public virtual void Select()
		{
			if (Selection.Type == PpSelectionType.ppSelectionShapes) Selection.ShapeRange.Select();
		}

		public virtual View View
		{
			get { return Application.ActiveWindow.View; }
		}
	}
}
