using MelmeTor.Model;

namespace CalvaTia.Common.Interfaces
{
	/// <summary>
	/// A node that can tell whether another node stands for the same thing (for example the same
	/// shape after a refresh).
	/// </summary>
	public interface IMatchable
	{
		bool IsMatching(TreeNode other);
	}
}
