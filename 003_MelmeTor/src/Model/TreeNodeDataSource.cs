namespace MelmeTor.Model
{
	public partial class TreeNode
	{
		/// <summary>
		/// The object that the node stands for, where it stands for one (e.g. a library item's
		/// entry); null otherwise. Nodes showing the same object have equal DataSources.
		/// </summary>
		public virtual object DataSource { get; set; }
	}
}
