using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.PptApi.Commands;
using CalvaTia.PptApi.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.Productivity.Commands
{
    /// <summary>
    /// Switches the active window between the slide master view and the normal view; checked
    /// while the master is in view.
    /// </summary>
    public class CommandToggleSlideMasterView : CommandCustomOnOff
    {
        public CommandToggleSlideMasterView(Container container)
            : base(container, CommandBaseExtensions.IconId<CommandToggleSlideMasterView>())
        {
            Container.ResolveDependencies(this);
            ExecuteConditions = new[] { new ActiveWindowContextCondition(Container) };
        }

        [Inject]
        public PptApi.PptApi PptApi { get; set; }

        protected override bool GetIsChecked()
        {
            return PptApi.Application.ActiveWindow.IsMasterView();
        }

        protected override void SetIsChecked(bool value)
        {
            PptApi.Application.ActiveWindow.ViewType = value ? PpViewType.ppViewSlideMaster : PpViewType.ppViewNormal;
        }
    }
}
