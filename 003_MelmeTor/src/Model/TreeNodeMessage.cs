using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight.Messaging;
using MelmeTor.Model.Commands;

namespace MelmeTor.Model
{
	/// <summary>
	/// A message that a tree node raises; it travels from its sender up to the root, and every
	/// node on the way gets it in OnMessage.
	/// </summary>
	public class TreeNodeMessage : MessageBase
	{
		public TreeNodeMessage(TreeNode sender)
			: base(sender)
		{
		}

		public new TreeNode Sender
		{
			get { return (TreeNode)base.Sender; }
		}
	}

	/// <summary>
	/// A message about child nodes of the sender.
	/// </summary>
	public class TreeNodesMessage : TreeNodeMessage
	{
		public TreeNodesMessage(TreeNode sender, TreeNode node)
			: this(sender, new[] { node })
		{
		}

		public TreeNodesMessage(TreeNode sender, IEnumerable<TreeNode> nodes)
			: base(sender)
		{
			// Copied, so that later changes of the caller's collection do not alter the message.
			Nodes = nodes.ToArray();
		}

		public IEnumerable<TreeNode> Nodes { get; private set; }

		/// <summary>
		/// The nodes together with all their descendants.
		/// </summary>
		public IEnumerable<TreeNode> AllNodes
		{
			get { return Nodes.SelectMany(node => node.AllNodes()); }
		}
	}

	/// <summary>
	/// A message about a command of the sender being executed.
	/// </summary>
	public class TreeNodeCommandExecutedMessage : TreeNodeMessage
	{
		public TreeNodeCommandExecutedMessage(TreeNode sender, CommandBase command)
			: base(sender)
		{
			Command = command;
		}

		public CommandBase Command { get; private set; }
	}
}
