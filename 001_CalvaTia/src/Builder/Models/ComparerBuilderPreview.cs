/*
 * Orders builder preview nodes by where their library items sit in the tree, delegating to the
 * shared ComparerTreeNodeInOrder instance.
 */
using System.Collections.Generic;
using MelmeTor.Model;
using MelmeTor.Patterns;

namespace CalvaTia.Builder.Models
{
	public class ComparerBuilderPreview : Singleton<ComparerBuilderPreview>, IComparer<TreeNode>
	{
		#region IComparer<TreeNode> Members

		public int Compare(TreeNode a, TreeNode b)
		{
			return Singleton<ComparerTreeNodeInOrder>.Instance.Compare((a as BuilderPreview).LibraryItem, (b as BuilderPreview).LibraryItem);
		}

		#endregion IComparer<TreeNode> Members
	}
}
