using MelmeTor.Model;

namespace CalvaTia.Common.Nodes
{
    /// <summary>
    /// A task node that reports its kind; analytics sends Type when such a task is hidden.
    /// </summary>
    public class Task : TaskNode
    {
        public Task(Container container) : base(container)
        {
        }

        public string Type { get { return GetType().Name; } }
    }
}
