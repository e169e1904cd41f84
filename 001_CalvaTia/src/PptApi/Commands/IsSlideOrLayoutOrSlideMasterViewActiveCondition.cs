/*
 * Enables a command while the injected PptApi's application has a slide, layout or slide master
 * view active.
 */
using CalvaTia.PptApi.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.PptApi.Commands
{
    public class IsSlideOrLayoutOrSlideMasterViewActiveCondition : ExecuteConditionBase
    {
        public IsSlideOrLayoutOrSlideMasterViewActiveCondition(Container container) :
            base(container)
        {
        }

        public override bool CanExecute()
        {
            return PptApi.Application.IsSlideOrLayoutOrSlideMasterViewActive();
        }

        [Inject]
        public PptApi PptApi { get; set; }
    }
}
