/*
 * Enables a command only when there is an active window context and its window is in master view.
 */
using CalvaTia.PowerShapes.Models;
using CalvaTia.PptApi.Extensions;
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using Microsoft.Office.Interop.PowerPoint;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using Window = System.Windows.Window;

namespace CalvaTia.PptApi.Commands
{
    public class IsInMasterViewCondition : ExecuteConditionBase
    {
        public IsInMasterViewCondition(Container container) :
            base(container)
        {
        }

        public override bool CanExecute()
        {
            var context = this.WindowManagement.ActiveWindowContext;
            // The null check comes first and short-circuits, so Window is never read on a missing
            // context.
            return context.IsNotNull() && context.Window.IsMasterView();
        }

        [Inject]
        public WindowManagement.WindowManagement WindowManagement { get; set; }
    }
}
