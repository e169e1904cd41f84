using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.PptApi.Extensions
{
    /// <summary>
    /// What a document window shows: its slide pane, and the slide, layout or master in view.
    /// </summary>
    public static class DocumentWindowExtensions
    {
        /// <summary>
        /// The pane that shows a slide or master; in a view without one (slide sorter, reading)
        /// the active pane, so that ActivateSlidePane leaves it as it is.
        /// </summary>
        public static Pane PaneSlide(this DocumentWindow window)
        {
            return window.Panes.Cast<Pane>().FirstOrDefault(p => p.ViewType == PpViewType.ppViewSlide || p.ViewType == PpViewType.ppViewSlideMaster)
                   ?? window.ActivePane;
        }

        /// <summary>
        /// The Slide, CustomLayout or Master in view, or null when the view shows none. With
        /// activateSlidePane the slide pane is activated first, as View.Slide fails while the
        /// thumbnail pane holds the focus without a selection.
        /// </summary>
        public static object SelectedSlide(this DocumentWindow window, bool activateSlidePane)
        {
            if (activateSlidePane) window.ActivateSlidePane();
            try
            {
                return window.View.Slide;
            }
            catch (COMException)
            {
                return null;
            }
        }

        /// <summary>
        /// Switches the window to the view; true only when it had to be switched.
        /// </summary>
        public static bool SetCurrentView(this DocumentWindow window, PpViewType viewType)
        {
            if (window.ViewType == viewType) return false;
            window.ViewType = viewType;
            return true;
        }

        public static bool IsMasterView(this DocumentWindow window)
        {
            return window.ViewType == PpViewType.ppViewSlideMaster;
        }

        /// <summary>
        /// Index of the slide in view; 0 when a layout, a master or nothing is in view.
        /// </summary>
        public static int SelectedSlideIndex(this DocumentWindow window)
        {
            var slide = window.SelectedSlide(true) as Slide;
            return slide != null ? slide.SlideIndex : 0;
        }

        /// <summary>
        /// Section index of the slide in view; 0 when no slide is in view.
        /// </summary>
        public static int SelectedSlideSectionIndex(this DocumentWindow window)
        {
            var slide = window.SelectedSlide(true) as Slide;
            return slide != null ? slide.sectionIndex : 0;
        }

        /// <summary>
        /// Shapes of the slide, layout or master in view; null when nothing is in view.
        /// </summary>
        public static Shapes SelectedSlideShapes(this DocumentWindow window)
        {
            return window.SelectedSlide(true).Shapes();
        }
    }
}
