using System.Collections.Generic;

namespace CalvaTia.Common.Nodes
{
    public partial class TaskChildNode
    {
        /// <summary>
        /// The task this node is held under, or null.
        /// </summary>
        public TaskNode ParentTask
        {
            get { return Task; }
        }

        /// <summary>
        /// The screen indicators of this node, made anew on each read.
        /// </summary>
        public IEnumerable<ScreenIndicator> Indicators
        {
            get { return CreateIndicators(); }
        }
    }
}
