/*
 * A tree node used as a document root, built empty, from one node wrapped in an array, or from
 * several nodes.
 */
using System.Collections.Generic;

namespace MelmeTor.Model
{
	public class Document : TreeNode, IDocument
	{
		public Document(Container container)
			: base(container)
		{
		}

		public Document(Container container, TreeNode node)
			: this(container, new[] { node })
		{
		}

		public Document(Container container, IEnumerable<TreeNode> nodes)
			: base(container, nodes)
		{
		}
	}
}
