using CalvaTia.Common.Models;
using CalvaTia.PptApi.Extensions;
using MelmeTor.Model;

namespace CalvaTia.Proofing
{
    /// <summary>
    /// The host as the proofing sees it, and the slide in its view for the warnings' indicators.
    /// </summary>
    public partial class Proofing : IValueSource<SlideIndex>
    {
        public Microsoft.Office.Interop.PowerPoint.Application Application
        {
            get { return PptApi == null ? null : PptApi.Application; }
        }

        /// <summary>
        /// The slide in view in the active window; slide 0 when a layout, a master or no window is
        /// in view.
        /// </summary>
        SlideIndex IValueSource<SlideIndex>.Value
        {
            get
            {
                var application = Application;
                // Read without activating the slide pane, so showing indicators moves no focus.
                var slide = application != null && application.HasActiveWindow()
                    ? application.ActiveWindow.SelectedSlide(false) as Microsoft.Office.Interop.PowerPoint.Slide
                    : null;
                return SlideIndex.CreateSlide(slide != null ? slide.SlideIndex : 0);
            }
        }
    }
}
