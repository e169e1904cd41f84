/*
 * Message type announcing removal of one tree node or several, passing the sender and nodes to its
 * base constructor.
 */
using System.Collections.Generic;
using GalaSoft.MvvmLight.Messaging;

namespace MelmeTor.Model
{
	public class TreeNodeRemovedMessage : TreeNodesMessage
	{
		public TreeNodeRemovedMessage(TreeNode sender, TreeNode node)
			: base(sender, node)
		{
		}

		public TreeNodeRemovedMessage(TreeNode sender, IEnumerable<TreeNode> nodes)
			: base(sender, nodes)
		{
		}
	}
}
