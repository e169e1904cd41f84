/*
 * Opens a presentation by name through a PowerPoint application and closes it once, on explicit
 * disposal. The open call passes msoFalse for read-only, untitled and with-window, so the file is
 * opened editable, under its own name and without a window.
 */
using System;
using Core = Microsoft.Office.Core;
using Office = Microsoft.Office.Interop.PowerPoint;
using MelmeTor;
namespace CalvaTia.Common.Models
{
	public class PresentationDisposable : IDisposable
	{
		private Office.Presentation presentation;
		private bool disposed;
		public PresentationDisposable(Office.Application app, string name)
		{
			Presentation = app.Presentations.Open(name, Core.MsoTriState.msoFalse, Core.MsoTriState.msoFalse, Core.MsoTriState.msoFalse);
		}
		/// <summary>
		/// The finalizer passes false, so it never closes the presentation; only Dispose() does.
		/// </summary>
		~PresentationDisposable()
		{
			Dispose(false);
		}
		public Office.Presentation Presentation
		{
			get { return presentation; }
			set { presentation = value; }
		}
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		protected virtual void Dispose(bool disposing)
		{
			if (!disposed) {
				// The flag is set before closing, so later calls do nothing, even if closing
				// threw.
				disposed = true;
				if (disposing) {
					Execute.Call(ClosePresentation);
				}
			}
		}
		private void ClosePresentation()
		{
			if (Utils.IsNotNull(Presentation)) {
				Presentation.Close();
				Presentation = null;
			}
		}
	}
}
