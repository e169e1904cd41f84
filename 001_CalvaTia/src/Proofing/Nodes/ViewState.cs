using CalvaTia.PptApi.Extensions;
using PowerPointApplication = Microsoft.Office.Interop.PowerPoint.Application;

namespace CalvaTia.Proofing.Nodes
{
	/// <summary>
	/// The kinds of window a paginator tells apart: the slide pane, or any other view.
	/// </summary>
	public enum PaginatorWindows
	{
		Other = 0,
		Slides = 1
	}

	/// <summary>
	/// Which kind of window the host shows now, read when the state is made.
	/// </summary>
	public class ViewState
	{
		public ViewState(PowerPointApplication application)
		{
			CurrentWindow = application != null && application.IsSlideViewActive() ? PaginatorWindows.Slides : PaginatorWindows.Other;
		}

		public PaginatorWindows CurrentWindow { get; private set; }
	}

	public static class ViewStateExtensions
	{
		public static ViewState ViewState(this PowerPointApplication application)
		{
			return new ViewState(application);
		}
	}
}
