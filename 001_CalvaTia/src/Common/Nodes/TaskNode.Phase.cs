namespace CalvaTia.Common.Nodes
{
    public partial class TaskNode
    {
        /// <summary>
        /// The phase, Do or Undo, of the last command that ran on this task.
        /// </summary>
        public TaskPhase LastPhase { get; set; }
    }
}
