/*
 * Base for proofing tasks: it views the generic task context as a CheckContext and writes status
 * text to the worker behind it. UpdateStatus does nothing if any link from the context to Status
 * is null.
 */
using CalvaTia.Common.Runtime;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Model;

namespace CalvaTia.Proofing.Runtime
{
    public class CheckTaskBase : TaskBase
    {
        public CheckTaskBase(Container container)
            : base(container)
        {
        }

        public void UpdateStatus(LocalizedText text)
        {
            if (Utils.IsNotNull(CheckContext) && Utils.IsNotNull(CheckContext.ProcessingCore) && Utils.IsNotNull(CheckContext.ProcessingCore.Worker) && Utils.IsNotNull(CheckContext.ProcessingCore.Worker.Status))
            {
                CheckContext.ProcessingCore.Worker.Status.Value = text;
            }
        }

        public CheckContext CheckContext
        {
            // This is a direct cast: a context of another type throws InvalidCastException, while
            // a null context yields null.
            get { return (CheckContext)Context; }
        }
    }
}
