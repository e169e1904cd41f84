using System;
using System.Linq;

namespace MelmeTor.Model
{
	public partial class TreeNode
	{
		/// <summary>
		/// The nearest node before this one, in pre-order over the whole tree, that matches
		/// predicate; null when there is none.
		/// </summary>
		public TreeNode PrevWhere(Func<TreeNode, bool> predicate)
		{
			var root = DirectPreviousParents().Last();
			return root.AllNodes().TakeWhile(node => !ReferenceEquals(node, this)).LastOrDefault(predicate);
		}
	}
}
