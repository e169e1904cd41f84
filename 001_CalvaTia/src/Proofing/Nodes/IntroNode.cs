using CalvaTia.Common.Nodes;
using MelmeTor.Model;

namespace CalvaTia.Proofing.Nodes
{
	/// <summary>
	/// The task that introduces a check; its findings show while no slide is in view.
	/// </summary>
	public class IntroNode : TaskNode
	{
		public IntroNode(Container container, params TaskChildNode[] nodes)
			: base(container, nodes)
		{
		}
	}
}
