/*
 * Base node type for items under a task; it yields no slide groupings, so a subclass contributes
 * groups only by overriding Grouped.
 */
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Models;

namespace CalvaTia.Common.Nodes
{
    public class TaskChildNode : OutputNode
    {
        #region Public Methods

        public override IEnumerable<IGrouping<SlideIndex, TaskChildNode>> Grouped()
        {
            yield break;
        }

        #endregion Public Methods
    }
}
