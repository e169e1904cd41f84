using System.Linq;
using MelmeTor;
using MelmeTor.Model;

namespace CalvaTia.Proofing.Rules.Generic
{
	/// <summary>
	/// Gets the resource from target ruleset by the provided name.
	/// </summary>
	public class ValueResource : IValue
	{
		private TreeNode _node;
		
		private string _name;
		
		private object _instance;

		/// <summary>
		/// Initializes a new instance of the <see cref="Rules.Generic.ValueResource"/> class.
		/// </summary>
		/// <param name="node">
		/// The node.
		/// </param>
		/// <param name="name">
		/// The name.
		/// </param>
		public ValueResource(TreeNode node, string name)
		{
			Node = node;
			Name = name;
		}
		
		#region Methods

		private TreeNode Node
		{
			get { return _node; }
			set { _node = value; }
		}

		private string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		private object Instance
		{
			get { return _instance; }
			set { _instance = value; }
		}
		#endregion
		
		#region Implementation of IValue

		/// <summary>
		/// Gets the value.
		/// </summary>
		/// <typeparam name="T">Type.</typeparam>
		/// <returns>T.</returns>
		public T Get<T>()
		{
			// Resolves lazily on first Get and caches the result; a null resource is looked up
			// again on every call.
			if (Instance == null)
			{
				// Uses the nearest enclosing RuleSet; a missing name fails on the dictionary
				// indexer.
				var dict = Node.ParentOfType<RuleSet>().Resources;
				Instance = dict[Name];
			}
			return (T) Instance;
		}
		#endregion
	}
}
