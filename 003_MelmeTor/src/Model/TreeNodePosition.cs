namespace MelmeTor.Model
{
	public partial class TreeNode
	{
		/// <summary>
		/// The position of this node among its parent's children; -1 for a root.
		/// </summary>
		public int IndexPosition
		{
			get { return Parent == null ? -1 : Parent.Children.IndexOf(this); }
		}
	}
}
