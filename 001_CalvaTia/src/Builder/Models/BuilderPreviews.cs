using System;
using System.ComponentModel;
using System.Linq;
using CalvaTia.Library.Index;
using CalvaTia.Library.Models;
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Patterns;
using Container = MelmeTor.Model.Container;

namespace CalvaTia.Builder.Models {
	/// <summary>
	/// A tree folder that contains the slide <see cref="BuilderPreviews" />, which is copied to the <see cref="BuilderNodeContent" /> slide
	/// in the <see cref="BuilderNodeSelection" /> tree node area of the <see cref="BuilderTree"/>.
	/// </summary>
	public class BuilderPreviews : TreeNode, IEquatable<BuilderPreviews> {
		/// <summary>
		/// The tree.
		/// </summary>
		private BuilderNodeBase tree;

		/// <summary>The is preview added indicator.</summary>
		private DocObj<bool> isPreviewAdded;

		/// <summary>
		/// Initializes a new instance of the <see cref="BuilderPreviews"/> class.
		/// </summary>
		/// <param name="container">The container.</param>
		/// <param name="tree">The tree.</param>
		public BuilderPreviews(Container container, BuilderNodeBase tree)
			: base(container) {
			Tree = tree;

			// Listen to ("receive") messages from the tree such as when nodes were added or removed.
			Tree.MessageReceived += Tree_MessageReceived;

			this.SortingComparer = Singleton<ComparerBuilderPreview>.Instance;

			this.IsPreviewAdded = new DocObj<bool>(container, false);
		}

		/// <summary>Gets or sets the tree.</summary>
		public BuilderNodeBase Tree { get { return this.tree; } set { this.tree = value; } }

		/// <summary>Handles the MessageReceived event of the tree.</summary>
		public void Tree_MessageReceived(object sender, TreeNodeMessage e) {
			// Only messages sent by the selection area are handled. Any other message leaves the
			// previews and the flag untouched.
			if (e.Sender is BuilderNodeSelection) {
				if (e is TreeNodeAddedMessage) {
					foreach (TreeNode addedNode in ((e as TreeNodeAddedMessage).Nodes)) {
						// Every added node must be a LibraryItem, because any other node type
						// makes this cast throw.
						this.AddPreview(((LibraryItem)addedNode));
					}
				} else if (e is TreeNodeRemovedMessage) {
					foreach (TreeNode removedNode in (e as TreeNodeRemovedMessage).Nodes) {
						if (this.Children.OfType<BuilderPreview>().Any(o => ReferenceEquals(o.LibraryItem, removedNode))) {
							this.RemovePreview(((LibraryItem)removedNode));
						}
					}
				}
				// The flag is recomputed once, after the whole batch is processed. It is true
				// while at least one BuilderPreview remains.
				this.IsPreviewAdded.Value = this.Children.OfType<BuilderPreview>().Any();
			}
		}

		/// <summary>Gets or sets the is preview added indicator.</summary>
		public DocObj<bool> IsPreviewAdded { get { return this.isPreviewAdded; } set { this.isPreviewAdded = value; } }

		/// <summary>
		/// Create a preview of the specified <paramref name="item"/> and add it to this instance.
		/// </summary>
		/// <param name="item">The item to preview.</param>
		public virtual void AddPreview(LibraryItem item) {
			// Adding the same instance twice throws InvalidOperationException. Distinct instances
			// that merely compare equal are still accepted.
			ThrowUtils.ThrowIfTrue<InvalidOperationException>(
				this.Children.OfType<BuilderPreview>().Any(o => ReferenceEquals(o.LibraryItem, item)),
				string.Format(CalvaTiaResources.ExceptionDuplicateFound, item));
			this.AddNode(new BuilderPreview(this.Container, item));
			// This runs after the add so the new preview counts toward the more-than-one check.
			// For example, one template preview plus a newly added slide gives two children, so
			// the template is dropped and one preview is left.
			this.RemoveTemplatePreviews();
		}

		/// <summary>
		/// Removes the <see cref="BuilderPreview"/> that wraps around the specified <paramref name="item"/> from this instance.
		/// </summary>
		/// <param name="item">The item to remove.</param>
		public virtual void RemovePreview(LibraryItem item) {
			// All matches are copied into an array before any are removed, so Children is never
			// enumerated while it is being modified.
			BuilderPreview[] redundantCopy = this.Children.OfType<BuilderPreview>().Where(o => ReferenceEquals(o.LibraryItem, item)).ToArray();
			// Removing an item that has no preview throws InvalidOperationException.
			ThrowUtils.ThrowIfFalse<InvalidOperationException>(
				redundantCopy.Any(),
				string.Format(CalvaTiaResources.ExceptionCopyNotFound, item));
			this.RemoveNodeRangeRef(redundantCopy);
		}

		/// <summary>
		/// Removes all template previews if more than one preview exists in this node area.
		/// </summary>
		public virtual void RemoveTemplatePreviews() {
			// The count includes every child, not only BuilderPreview instances.
			if (this.Children.Count > 1) {
				// The snapshot is taken before RemovePreview changes Children. Only the type of
				// the first entry decides whether a preview is a template.
				foreach (LibraryItem item in
					this.Children.OfType<BuilderPreview>().
					Where(o => o.LibraryItem.Entries.FirstOrDefault().Type == IndexEntryType.Template).
					Select(o => o.LibraryItem).ToArray()) {

					this.RemovePreview(item);
				}
			}
		}

		/// <summary>
		/// Determines whether the specified <see cref="T:BuilderPreviews"/> is equal to the current <see cref="T:System.Object" />.
		/// </summary>
		/// <param name="obj">The <see cref="T:System.Object" /> to compare with the current <see cref="T:System.Object" />.</param>
		/// <returns>
		/// true if the specified <see cref="T:BuilderPreviews"/> is equal to the current <see cref="T:System.Object" />; otherwise, false.
		/// </returns>
		public override bool Equals(object obj) {
			return this.Equals(obj as BuilderPreviews);
		}

		/// <summary>
		/// Determines whether the specified <see cref="BuilderPreviews" /> is equal to the current <see cref="T:System.Object" />.
		/// </summary>
		/// <param name="other">The <see cref="T:System.Object" /> to compare with the current <see cref="T:System.Object" />. </param>
		/// <returns>
		/// true if the specified <see cref="T:System.Object" /> is equal to the current <see cref="T:System.Object" />; otherwise, false.
		/// </returns>
		public bool Equals(BuilderPreviews other) {
			// Children are compared in order, so the same previews in a different order are not
			// equal.
			return
				Utils.IsNotNull(other) &&
				Utils.AreEqual(this.GetType(), other.GetType()) &&
				this.Children.SequenceEqual(other.Children);
		}

		/// <summary>Returns a hash code for this instance <see cref="T:BuilderPreviews" />.</summary>
		/// <returns>A 32-bit signed integer that is the hash code for this instance.</returns>
		public override int GetHashCode() {
			// XOR does not depend on order, so equal child sequences give equal hashes. No
			// children gives 0.
			return this.Children.Aggregate(0, (a, b) => a ^ b.GetHashCode());
		}
	}
}
