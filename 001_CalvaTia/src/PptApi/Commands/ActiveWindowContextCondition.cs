/*
 * Enables a command only while the injected window management component reports a non-null active
 * window context.
 */
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor;

namespace CalvaTia.PptApi.Commands
{
    public class ActiveWindowContextCondition : ExecuteConditionBase
    {
        public ActiveWindowContextCondition(Container container) :
            base(container)
        {
        }

        public override bool CanExecute()
        {
            return this.WindowManagement.ActiveWindowContext.IsNotNull();
        }

        [Inject]
        public WindowManagement.WindowManagement WindowManagement { get; set; }
    }
}
