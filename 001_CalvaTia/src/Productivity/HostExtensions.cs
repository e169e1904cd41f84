using Microsoft.Office.Interop.PowerPoint;
using MelmeTor.Model;

namespace CalvaTia.Productivity
{
    /// <summary>
    /// Short ways from the container to the host: its application and its active window.
    /// </summary>
    public static class HostExtensions
    {
        public static Application App(this Container container)
        {
            return container.ComponentByType<PptApi.PptApi>().Application;
        }

        /// <summary>
        /// The active window (its selection is what the user works on).
        /// </summary>
        public static DocumentWindow ActiveDocumentWindow(this Application application)
        {
            return application.ActiveWindow;
        }
    }
}
