using CalvaTia.WindowManagement.Models;
using MelmeTor.Model;

namespace CalvaTia.Development.UI
{
    /// <summary>
    /// The development window of one presentation window; its container holds that window's
    /// context.
    /// </summary>
    public class DevelopmentWindow : Component
    {
        public DevelopmentWindow(Container container)
            : base(container)
        {
        }

        public WindowContext WindowContext
        {
            get { return Container.ComponentByType<WindowContext>(); }
        }
    }
}
