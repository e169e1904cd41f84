/*
 * Enables a command only while the injected PptApi's application reports slide view.
 */
using CalvaTia.PptApi.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.PptApi.Commands
{
    public class IsInSlideViewCondition : ExecuteConditionBase
    {
        public IsInSlideViewCondition(Container container) :
            base(container)
        {
        }

        public override bool CanExecute()
        {
            return this.PptApi.Application.IsSlideView();
        }

        [Inject]
        public PptApi PptApi { get; set; }
    }
}
