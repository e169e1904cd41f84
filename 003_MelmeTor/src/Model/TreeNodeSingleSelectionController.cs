using System.Linq;

namespace MelmeTor.Model
{
	/// <summary>
	/// Keeps at most one node of type T selected under a root. Selecting a node deselects the one
	/// selected before and makes the new one the Value; deselecting it clears the Value, unless
	/// IsAtLeastOne keeps it selected.
	/// </summary>
	public class TreeNodeSingleSelectionController<T> : DocObj<T> where T : TreeNode
	{
		bool updating;

		public TreeNodeSingleSelectionController(Container container, TreeNode root)
			: base(container)
		{
			Root = root;
			Root.MessageReceived += OnMessageReceived;
		}

		public TreeNode Root { get; private set; }

		/// <summary>
		/// When set, the selected node cannot be deselected by the user; only another selection
		/// replaces it.
		/// </summary>
		public bool IsAtLeastOne { get; set; }

		void OnMessageReceived(object sender, TreeNodeMessage message)
		{
			var node = message.Sender as T;
			if (updating || node == null)
				return;

			updating = true;
			try
			{
				if (message is TreeNodeSelectedMessage)
				{
					foreach (var other in Root.AllNodes().OfType<T>().Where(a => a != node && a.IsSelected.Value))
						other.IsSelected.Value = false;
					Value = node;
				}
				else if (message is TreeNodeDeselectedMessage && ReferenceEquals(Value, node))
				{
					if (IsAtLeastOne)
						node.IsSelected.Value = true;
					else
						Value = null;
				}
			}
			finally
			{
				updating = false;
			}
		}
	}
}
