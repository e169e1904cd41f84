namespace MelmeTor.Model
{
	/// <summary>
	/// Sent by a node when it becomes selected.
	/// </summary>
	public class TreeNodeSelectedMessage : TreeNodeMessage
	{
		public TreeNodeSelectedMessage(TreeNode sender)
			: base(sender)
		{
		}
	}

	/// <summary>
	/// Sent by a node when it stops being selected.
	/// </summary>
	public class TreeNodeDeselectedMessage : TreeNodeMessage
	{
		public TreeNodeDeselectedMessage(TreeNode sender)
			: base(sender)
		{
		}
	}
}
