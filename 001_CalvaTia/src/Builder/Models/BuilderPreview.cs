using System;
using CalvaTia.Builder.Commands;
using CalvaTia.Library.Models;
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.Builder.Models {
	/// <summary>An item that is marked as a preview for a slide in the builder tree but may not be copied to the builder tree.</summary>
	public class BuilderPreview : TreeNode, IEquatable<BuilderPreview> {
		/// <summary>A selectable slide in the library.</summary>
		private readonly LibraryItem libraryItemSelectable;

		/// <summary>An unselectable slide in the library.</summary>
		private readonly LibraryItem libraryItemUnselectable;

		/// <summary>The selection command to manage this preview's library item when the checkbox state changes.</summary>
		private readonly CommandBase commandBuilderSelectNode;

		/// <summary>
		/// Initializes a new instance of the <see cref="BuilderPreview"/> class.
		/// </summary>
		/// <param name="container">The container.</param>
		/// <param name="libraryItem">The library slide.</param>
		public BuilderPreview(Container container, LibraryItem libraryItem)
			: base(container) {
			// The original item is kept unchanged, and BuilderPreviews finds a preview by
			// reference identity with this item.
			this.libraryItemSelectable = libraryItem;
			// The twin is built once here, so the same instance backs the read-only display for
			// the lifetime of this preview.
			this.libraryItemUnselectable = this.CreateLibraryItemUnselectable(libraryItem);
			// The command is created for the BuilderNodeContent that ParentOfType returns from the
			// library item, not for this preview.
			this.commandBuilderSelectNode = this.Container.Factory.Create<CommandBuilderSelectNode>(this.Container, libraryItem.ParentOfType<BuilderNodeContent>());
		}

		/// <summary>Create the unselectable twin of the specified <paramref name="libraryItem"/>.</summary>
		/// <param name="libraryItem">The library item.</param>
		/// <returns>The unselectable twin.</returns>
		private LibraryItem CreateLibraryItemUnselectable(LibraryItem libraryItem) {
			// Only the tooltip target name is carried over from the source features. Commands,
			// drag-and-drop, the label and selection are all turned off, so the twin can only be
			// displayed.
			LibraryItem.LibraryItemFeatures mockFeatures = new LibraryItem.LibraryItemFeatures {
				Container = this.Container,
				IsSupportingCommands = false,
				IsSupportingDragNDrop = false,
				IsShowingLabel = false,
				SelectionType = SelectionType.None,
				ToolTipTargetName = libraryItem.Features.ToolTipTargetName
			};
			// The twin is built from the same Entries as the source item.
			return new LibrarySlide(this.Container, libraryItem.Entries, mockFeatures);
		}

		/// <summary>Gets a selectable slide in the library.</summary>
		public LibraryItem LibraryItem { get { return this.libraryItemSelectable; } }

		/// <summary>Gets the unselectable twin.</summary>
		public LibraryItem LibraryItemUnselectable { get { return this.libraryItemUnselectable; } }

		/// <summary>Gets the selection command to manage this preview's library item when the checkbox state changes.</summary>
		public CommandBase CommandBuilderSelectNode { get { return this.commandBuilderSelectNode; } }

		/// <summary>
		/// Determines whether this instance and a specified object, which must also be a <see cref="T:BuilderPreview"/> object, have the same value.
		/// </summary>
		/// <param name="obj">The object to compare to this instance.</param>
		/// <returns>true if <paramref name="obj"/> is a <see cref="T:BuilderPreview"/> and its value is the same as this instance; otherwise, false.</returns>
		public override bool Equals(object obj) {
			return this.Equals(obj as BuilderPreview);
		}

		/// <summary>
		/// Determines whether this instance and another specified <see cref="T:BuilderPreview"/> object have the same value.
		/// </summary>
		/// <param name="other">A <see cref="T:BuilderPreview"/> object to compare to this instance.</param>
		/// <returns>true if the value of the <paramref name="other"/> parameter is the same as the value of this instance; otherwise, false.</returns>
		public bool Equals(BuilderPreview other) {
			// The runtime types must match exactly, so a subclass instance never equals a plain
			// BuilderPreview. The twins are compared, not the selectable items.
			return
				Utils.IsNotNull(other) &&
				Utils.AreEqual(this.GetType(), other.GetType()) &&
				Utils.AreEqual(this.LibraryItemUnselectable, other.LibraryItemUnselectable);
		}

		/// <summary>Returns a hash code for this instance <see cref="T:BuilderPreview"/>.</summary>
		/// <returns>A 32-bit signed integer that is the hash code for this instance.</returns>
		public override int GetHashCode() {
			return this.Container.GetHashCode() ^
				   Utils.SafeGetHashCode(this.LibraryItemUnselectable);
		}
	}
}
