/*
 * A task with one slice that does nothing, since ProcessSlice stays empty.
 */
using MelmeTor.Model;

namespace CalvaTia.Common.Runtime
{
    public class TaskBreak : TaskBase
    {
        public TaskBreak(Container container)
            : base(container) { }
    }
}
