namespace MelmeTor.Model
{
	public partial class TreeNode
	{
		/// <summary>
		/// The object the node stands for. A plain node stands for itself; nodes that wrap
		/// another object override this.
		/// </summary>
		public virtual object Target
		{
			get { return this; }
		}
	}
}
