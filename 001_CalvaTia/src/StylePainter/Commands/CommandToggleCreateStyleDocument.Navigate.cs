using CalvaTia.StylePainter.Creation;
using CalvaTia.WindowManagement.Models;
using MelmeTor.Model;

namespace CalvaTia.StylePainter.Commands
{
    public partial class CommandToggleCreateStyleDocument
    {
        /// <summary>
        /// Shows the style creation document of the window whose document is given (a window
        /// context is its own document) in that document's pane.
        /// </summary>
        void Navigate(TreeNode document)
        {
            var windowContext = (WindowContext)document;
            var view = windowContext.ComponentByType<CreateStyleDocument>();
            windowContext.ShowView(view.PaneSize, view);
        }
    }
}
