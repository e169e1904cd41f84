/*
 * Orders tree nodes by comparing their paths from the root, element by element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalvaTia.StringDictionary;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Patterns;

namespace CalvaTia.Builder.Models
{
	public class ComparerTreeNodeInOrder : Singleton<ComparerTreeNodeInOrder>, IComparer<TreeNode>
	{
		#region IComparer<TreeNode> Members

		public int Compare(TreeNode x, TreeNode y)
		{
			var pathX = x.PathToThis().ToArray();
			var pathY = y.PathToThis().ToArray();

			foreach (var tuple in pathX.PairToShorter( pathY, (a,b) => Tuple.Create(a,b)))
			{
				int diff = tuple.Item1 - tuple.Item2;
				if (diff != 0) 
					return Math.Sign(diff);
			}
			// When one path is a prefix of the other, the longer path sorts first: x = [0] and y =
			// [0, 2] give Sign(2 - 1) = 1.
			return Math.Sign(pathY.Length - pathX.Length);
		}

		#endregion IComparer<TreeNode> Members
	}
}
