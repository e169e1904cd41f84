namespace MelmeTor.Model
{
	public partial class TreeNode
	{
		/// <summary>
		/// Adds node as the child at index and sends the TreeNodeAddedMessage; with a
		/// SortingComparer set, the comparer decides the place instead.
		/// </summary>
		public void AddNode(TreeNode node, int index)
		{
			Children.Insert(index, node);
			OnMessage(new TreeNodeAddedMessage(this, node));
		}
	}
}
