/*
 * Builds a tree of index filters that turns into one Lucene BooleanQuery. The Add helpers append
 * string-field filters on the root, path, source, type or category field. ToQuery asks each
 * FilterBase child for its own query and joins them under the node's Mode.
 */
using Lucene.Net.Index;
using Lucene.Net.Search;
using System;
using System.Linq;
using MelmeTor;
using MelmeTor.Model;

namespace CalvaTia.Library.Index {
	public class FilterNode : FilterBase, IEquatable<FilterNode>
	{
		public FilterNode(Container container) : base(container) {
		}

		public FilterNode(Container container, params TreeNode[] nodes) : base (container) {
			AddNodeRange(nodes);
		}

		public FilterMode Mode { get; set; }

		public  void AddRoot(string root) {
			AddNode(new FilterFieldString(Container, IndexEntry.FIELD_ROOT, root));
		}

		public  void AddPath(string path) {
			AddNode(new FilterFieldString(Container, IndexEntry.FIELD_PATH, path));
		}

		public  void AddFile(string file) {
			AddNode(new FilterFieldString(Container, IndexEntry.FIELD_SOURCE, file));
		}

		public  void AddType(string type) {
			AddNode(new FilterFieldString(Container, IndexEntry.FIELD_TYPE, type));
		}

		public  void AddCategory(string category) {
			AddNode(new FilterFieldString(Container, IndexEntry.FIELD_CATEGORY, category));
		}

		public override Query ToQuery(LuceneEngine engine) {
			var q = new BooleanQuery();
			// Mode And makes every child clause required (MUST). Any other mode uses SHOULD, so
			// one matching child is enough.
			var occur = Mode == FilterMode.And ? Occur.MUST : Occur.SHOULD;
			// Children that are not FilterBase are skipped; with none left the BooleanQuery has no
			// clauses.
			foreach (var n in Children.OfType<FilterBase>()) {
				q.Add(n.ToQuery(engine), occur);
			}
			return q;
		}

		public override bool Equals(object obj) {
			return Equals(obj as FilterNode);
		}

		public override int GetHashCode() {
			return Children.SafeCollectionHashCode() ^ Mode.GetHashCode();
		}

		public bool Equals(FilterNode other) {
			return other.IsNotNull()
				&& Children.AreEqual(other.Children)
				&& Mode.AreEqual(other.Mode);
		}

	}

}
