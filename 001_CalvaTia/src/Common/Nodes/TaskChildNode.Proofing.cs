using CalvaTia.Common.Navigators;

namespace CalvaTia.Common.Nodes
{
    public partial class TaskChildNode
    {
        /// <summary>
        /// The proofing component of this node's container.
        /// </summary>
        public CalvaTia.Proofing.Proofing Proofing
        {
            get { return Container.ComponentByType<CalvaTia.Proofing.Proofing>(); }
        }

        /// <summary>
        /// A paginator over the slides of the parent task, or null without one.
        /// </summary>
        public Paginator ParentPaginator()
        {
            return ParentTask == null ? null : new Paginator(ParentTask);
        }
    }
}
