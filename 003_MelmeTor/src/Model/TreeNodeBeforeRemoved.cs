using System.Linq;

namespace MelmeTor.Model
{
	public partial class TreeNode
	{
		/// <summary>
		/// Called on each node of a subtree that is about to leave the document of root, while it
		/// still belongs to it.
		/// </summary>
		protected virtual void OnBeforeRemovedFromDocument(TreeNode root)
		{
		}

		static void NotifyBeforeRemoved(TreeNode node, TreeNode root)
		{
			if (root == null)
				return;
			foreach (var item in node.AllNodes().ToArray())
				item.OnBeforeRemovedFromDocument(root);
		}
	}
}
