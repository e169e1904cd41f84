using System.IO;
using System.Linq;
using MelmeTor.Model;

namespace CalvaTia.Library.Models
{
	public partial class TreeDirectory
	{
		/// <summary>
		/// While the node is expanded, its children follow its folder on disk: one node per
		/// subfolder and, unless all files are shown, one per library file; nodes whose file or
		/// folder is gone are removed. A collapsed node or one without an existing folder is left
		/// as it is.
		/// </summary>
		public virtual void UpdateNode()
		{
			var dir = Path as DirectoryInfo;
			if (!IsExpanded.Value || dir == null || !dir.Exists)
				return;
			RemoveNodeRange(Children.OfType<TreeNodeBase>().Where(c => c.Path != null && !c.Path.Exists && (c is TreeDirectory || c is TreeSpzip)).Cast<TreeNode>().ToArray());
			foreach (var sub in dir.GetDirectories())
				if (ChildByName<TreeDirectory>(sub) == null)
					AddNode(NodeFactory(sub));
			if (IsShowingSpZips)
				foreach (var file in dir.GetFiles("*." + LibraryPart.FILE_SUFFIX))
					if (ChildByName<TreeSpzip>(file) == null)
						AddNode(NodeFactory(file));
		}
	}
}
