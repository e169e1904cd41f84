/*
 * Inverts another condition's result; it takes no container and uses no injected components.
 */
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.PptApi.Commands
{
    public class NotCondition : ExecuteConditionBase
    {
        public NotCondition(IExecuteCondition condition)
        {
            Condition = condition;
        }

        public override bool CanExecute()
        {
            return !Condition.CanExecute();
        }

        public IExecuteCondition Condition { get; set; }
    }
}
