using System.Linq;
using Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.Agenda.Models
{
	public static class AgendaViewExtensions
	{
		/// <summary>
		/// The agenda's main layout: the first table-of-contents layout; null when there is none.
		/// </summary>
		public static CustomLayout MainLayout(this Presentation presentation)
		{
			return presentation.AgendaLayouts(AgendaSlideType.TOC).FirstOrDefault();
		}

		/// <summary>
		/// Switches the active window to the slide master view.
		/// </summary>
		public static void ShowMaster(this Application application)
		{
			application.ActiveWindow.ViewType = PpViewType.ppViewSlideMaster;
		}

		/// <summary>
		/// Switches the window to the normal view.
		/// </summary>
		public static void SetNormalView(this DocumentWindow window)
		{
			window.ViewType = PpViewType.ppViewNormal;
		}

		/// <summary>
		/// Selects the layout in the master view; no layout leaves the selection as it is.
		/// </summary>
		public static void SelectCustomLayout(this Application application, CustomLayout layout)
		{
			if (layout != null)
				layout.Select();
		}
	}
}
