using System.Linq;
using MelmeTor.Application.Localization;

namespace MelmeTor.Model
{
	public partial class TreeNode
	{
		/// <summary>
		/// Gives the text a view shows for the node; null when the node's own ToString is used.
		/// </summary>
		public IConverter<TreeNode, LocalizedText> ToTextConverter { get; set; }

		/// <summary>
		/// Brings what the node stands for into view. A plain node has nothing of its own to show,
		/// so it passes the call to its first child; a leaf does nothing.
		/// </summary>
		public virtual void Activate()
		{
			var first = Children.FirstOrDefault();
			if (first != null)
				first.Activate();
		}
	}
}
