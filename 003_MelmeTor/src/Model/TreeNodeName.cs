namespace MelmeTor.Model
{
	public partial class TreeNode
	{
		public TreeNode(Container container, string name)
			: this(container)
		{
			Name = name;
		}

		/// <summary>
		/// The name the node is found by among its siblings; null when none was given.
		/// </summary>
		public string Name { get; set; }
	}
}
