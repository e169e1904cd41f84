/*
 * Output node that adds no behavior of its own: each constructor passes straight to OutputNode,
 * and the parameterless one first creates a test container.
 */
using CalvaTia.Common.Nodes;
using MelmeTor.Model;

namespace CalvaTia.Proofing.Nodes
{
    public class DebugNode : OutputNode
    {
        public DebugNode()
          : this(Container.CreateTestContainer())
        {
        }

        public DebugNode(Container container)
          : base(container)
        {
        }

        public DebugNode(Container container, TreeNode child)
          : base(container, child)
        {
        }

        public DebugNode(Container container, System.Collections.Generic.IEnumerable<TreeNode> nodes)
          : base(container, nodes)
        {
        }
    }
}
