/*
 * LibraryItem is a library node that stands for a fixed, non-deferred set of index entries. The
 * first entry supplies its title, type, image hints, tooltip factory choice, drop target, data
 * source and equality. The preview image is built on first read as a DocObj whose backing store
 * calls back into Library.LoadImage when the picture is requested. Commands are built once, on
 * first read, from the Library's IndexEntryCommandFactory when the features allow them. The nested
 * LibraryItemFeatures class holds per-item switches that are compared field by field.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using System.Collections.Generic;
using CalvaTia.Common.UI.DragAndDrop;
using CalvaTia.Library.Commands;
using CalvaTia.Library.Index;
using CalvaTia.WindowManagement.Models;
using System;
using System.Windows.Media.Imaging;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Math;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.Library.Models {
	public partial class LibraryItem : LibraryNode, IEquatable<LibraryItem>, ICommands, IDraggable {
		/// <summary>
		/// <para>Useful data of the library item. When groupings take place all entries will be added to a LibraryGroupingKey</para>
		/// <para>Every entry holds the same type and Image Hints</para>
		/// </summary>
		private IEnumerable<IndexEntry> entries;
		private LibraryItemFeatures features;
		// The preview (a DocObj<BitmapSource>) is held as an object and made on first use, so that the item loads without WPF.
		private object image;
		private bool hasOverlayBorder;
		private bool hasWhiteTransparency;
		private CommandCollection commands;
		private IToolTipInformationFactory toolTipInformationProvider;
		private LocalizedText indexEntryTypeName;
		/* for tests only */
		public LibraryItem()
			: this(Container.CreateTestContainer(),
			new IndexEntry().ToScalarArray(),
			new LibraryItemFeatures()) { }
		/// <summary>
		/// The base call already reads entries.First(), so an empty sequence fails before the
		/// deferred check runs.
		/// </summary>
		public LibraryItem(Container container,
			IEnumerable<IndexEntry> entries,
			LibraryItemFeatures features) :
			base(container, entries.First().Title) {
			// Entries.First() is read again by many members below, so a deferred query would be
			// re-run on each of those reads.
			ThrowUtils.ThrowIfTrue<ArgumentException>(entries.IsDeferred(), "The enumerable should NOT be deferred.");
			Entries = entries;
			Features = features;
			HasOverlayBorder = false;
			// Both flags must be set: hints holding only Transparent mask to Transparent, which
			// differs from Transparent|White, so the result is false.
			HasWhiteTransparency = (
				entries.First().ImageHints &
				(ImageHints.Transparent | ImageHints.White)
			) == (ImageHints.Transparent | ImageHints.White);
			// The provider is picked once, here; assigning Features later does not pick it again.
			ToolTipInformationProvider = ToolTipInformationFactory(
				Container,
				Entries.First(),
				Features);
		}
		/// <summary>
		/// Decides which tooltip information factory to use for a given entry 
		/// </summary>
		public static IToolTipInformationFactory ToolTipInformationFactory(
			Container container,
			IndexEntry entry,
			LibraryItemFeatures features) {
			// A factory set on the features wins; null features or a null factory fall back to a
			// choice by the first entry's type.
			if (
				features == null ||
				features.ToolTipInformationFactory == null) {
				switch (entry.Type) {
					case IndexEntryType.Template:
						return container.Factory
							.Create<ToolTipInformationFactoryTemplate>();
					case IndexEntryType.Deck:
						return container.Factory
							.Create<ToolTipInformationFactoryDeck>();
					default:
						return container.Factory
							.Create<ToolTipInformationFactoryDefault>();
				}
			}
			return features.ToolTipInformationFactory;
		}
		#region IDraggable
		/// <summary>
		/// Simulates a drop
		/// </summary>
		public virtual CommandBase CreateDropCommand(RectF rect) {
			// The factory comes from the Library component, while this item's own container is
			// passed to the command along with the first entry and the drop rectangle.
			return Library.Container.Factory
				.Create<CommandInsertShape>(
					Container,
					Entries.First(),
					rect,
					new Action<ShapeRange>(
						selection => {
						}));
		}
		object IDraggable.Image { get { return Image; } }
		#endregion IDraggable
		#region Accessors
		public CommandBase CommandInsertItem {
			// Null when the collection is empty, for example when the features turn commands off.
			get { return Commands.FirstOrDefault(); }
		}
		public WindowContext WindowContext {
			// The cast throws if the parent is not a LibraryDocument.
			get { return ((LibraryDocument)Parent).WindowContext; }
		}
		public Library Library {
			get { return Container.ComponentByType<Library>(); }
		}
		public LibraryPath LibraryPath {
			get {
				// Null when the first entry has no Root, so callers must check before use.
				if (Utils.IsNotNull(Entries.First().Root))
					return Library.Paths.FindLibraryPath(Entries.First().Root);
				return null;
			}
		}
		public IEnumerable<IndexEntry> Entries {
			get { return entries; }
			set { entries = value; }
		}
		/// <summary>
		/// The first entry, which the item stands for (the builder's selection matches its items by it).
		/// </summary>
		public override object DataSource {
			get { return Entries.First(); }
		}
		public LibraryItemFeatures Features {
			get { return features; }
			set { features = value; }
		}
		public DocObj<System.Windows.Media.Imaging.BitmapSource> Image {
			// The field is typed object, so the cast is needed; on first read CreateImage fills
			// the field through the setter and returns it.
			get { return (DocObj<BitmapSource>)(image ?? CreateImage()); }
			set { image = value; }
		}
		private object CreateImage() {
			/* image prepare */
			var backingStore = new BackingStoreProvider<BitmapSource>();
			Image = new DocObj<BitmapSource>(
				Container,
				backingStore
			);
			// The store and the DocObj point at each other, and loading waits until the DocObj
			// asks through RequestFunc.
			backingStore.Parent = Image;
			backingStore.RequestFunc = LoadImage;
			return image;
		}
		public bool HasOverlayBorder {
			get { return hasOverlayBorder; }
			set { hasOverlayBorder = value; }
		}
		public bool HasWhiteTransparency {
			get { return hasWhiteTransparency; }
			set { hasWhiteTransparency = value; }
		}
		public bool IsSupportingDragNDrop {
			get { return Features.IsSupportingDragNDrop; }
		}
		public CommandCollection Commands {
			get {
				if (Utils.IsNull(commands)) {
					commands = new CommandCollection();
					// The empty collection is already cached in the field, so later reads return
					// it without asking the factory.
					if (Features.IsSupportingCommands == false)
						return commands;
					// An exception from the factory is logged, and whatever the collection holds
					// then is kept for later reads.
					try {
						commands.AddRange(Library.IndexEntryCommandFactory.Create(Entries));
					} catch (Exception e) {
						MelmeTor.Logging.Logger.LogException(e);
					}
				}
				return commands;
			}
		}
		public IToolTipInformationFactory ToolTipInformationProvider {
			get { return toolTipInformationProvider; }
			set { toolTipInformationProvider = value; }
		}
		public ObservableCollection<Annotation> ToolTipInformation {
			// Create runs on every read; nothing is cached here.
			get { return ToolTipInformationProvider.Create(this); }
		}
		public LocalizedText IndexEntryTypeName {
			get {
				if (Utils.IsNull(indexEntryTypeName)) {
					// Built on first read and kept; a Template entry gives the text
					// "FirstEntry->Template".
					indexEntryTypeName =
						new LocalizedText(
							string.Format(
								/* TRANSLATORS: {0}->{1} = FirstEntry->Type eg. "Template" */
								"{0}->{1}", "FirstEntry", Entries.First().Type));
				}
				return indexEntryTypeName;
			}
		}
		#endregion Accessors

		#region Equality
		public override bool Equals(object obj) {
			return Equals(obj as LibraryItem);
		}
		/// <summary>
		/// Only the first entry and the features take part; any further entries are ignored.
		/// </summary>
		public bool Equals(LibraryItem other) {
			return
				Utils.IsNotNull(other) &&
				Utils.AreEqual(Entries.First(), other.Entries.First()) &&
				Utils.AreEqual(Features, other.Features);
		}
		public override int GetHashCode() {
			return base.GetHashCode() ^ Entries.First().GetHashCode() ^ Features.GetHashCode();
		}
		#endregion Equality

		private void LoadImage(DocObj<BitmapSource> target) {
			// The target argument is not used; the library loads the image for the whole item.
			Container.ComponentByType<Library>().LoadImage(this);
		}

		/// <summary>
		/// Per-item switches for commands, drag and drop, labels, selection type and tooltips.
		/// </summary>
		public class LibraryItemFeatures : Base, IEquatable<LibraryItemFeatures> {
			public LibraryItemFeatures() { }

			private bool isSupportingCommands;
			public bool IsSupportingCommands {
				get { return isSupportingCommands; }
				set { isSupportingCommands = value; }
			}

			private bool isSupportingDragNdrop;
			public bool IsSupportingDragNDrop {
				get { return isSupportingDragNdrop; }
				set { isSupportingDragNdrop = value; }
			}

			private bool isShowingLabel;
			public bool IsShowingLabel {
				get { return isShowingLabel; }
				set { isShowingLabel = value; }
			}

			private SelectionType selectionType;
			public SelectionType SelectionType {
				get { return selectionType; }
				set { selectionType = value; }
			}

			private string toolTipTargetName;
			public string ToolTipTargetName {
				get { return toolTipTargetName; }
				set { toolTipTargetName = value; }
			}

			private IToolTipInformationFactory toolTipInformationFactory;
			public IToolTipInformationFactory ToolTipInformationFactory {
				get { return toolTipInformationFactory; }
				set { toolTipInformationFactory = value; }
			}

			#region Equality
			public override bool Equals(object obj) {
				return Equals(obj as LibraryItemFeatures);
			}
			/// <summary>
			/// Unlike the other fields, the tooltip factory is compared with Utils.AreEqualType
			/// rather than Utils.AreEqual.
			/// </summary>
			public bool Equals(LibraryItemFeatures other) {
				return
					Utils.IsNotNull(other) &&
					Utils.AreEqual(IsSupportingCommands, other.IsSupportingCommands) &&
					Utils.AreEqual(IsSupportingDragNDrop, other.IsSupportingDragNDrop) &&
					Utils.AreEqual(IsShowingLabel, other.IsShowingLabel) &&
					Utils.AreEqual(SelectionType, other.SelectionType) &&
					Utils.AreEqual(ToolTipTargetName, other.ToolTipTargetName) &&
					Utils.AreEqualType(ToolTipInformationFactory, other.ToolTipInformationFactory);
			}
			public override int GetHashCode() { return base.GetHashCode(); }
			#endregion Equality
		}
	}
}
