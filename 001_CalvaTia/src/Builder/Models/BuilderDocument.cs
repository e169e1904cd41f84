/*
 * Builds the model behind the builder window: a set of filter choosers, a tree of process steps
 * that filter library entries through those choosers, and the navigation and preview models built
 * on that tree. The filter fields look choosers up by key in the Choosers dictionary, so Choosers
 * must exist before the process tree is built, and the constructor keeps that order. Each chooser
 * offers an "all" entry plus specific item filters, and each item filter is built lazily from a
 * factory lambda. Two commands switch between showing the builder and handing off to the publish
 * command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;
using CalvaTia.Agenda.Models;
using CalvaTia.Library;
using CalvaTia.Library.Index;
using CalvaTia.Library.Models;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.UI;

namespace CalvaTia.Builder.Models {
	public class BuilderDocument : WindowModelBase {
		public BuilderDocument (Container container) : base(container) {
			// Fills the [Inject] properties such as Library first, so later steps can use them.
			Container.ResolveDependencies (this);
			// Must run before CreateProcess, because CreateFilterField indexes Choosers by key;
			// with Choosers still null, building the filters would throw.
			Choosers = CreateChoosers ();
			Process = CreateProcess ();
			// The cast holds because CreateProcess returns a BuilderNodeRoot.
			Navigation = new BuilderNavigationRoot(Container, (BuilderNodeRoot) Process);
			Previews = new BuilderPreviews (Container, Process);
			IsShowingBuilderWindow = new DocObj<bool> (container, false);
			CreateCommands ();
			// Selects the first top-level step, the template node, so the window opens on it;
			// First() throws if the root has no children.
			Process.Children.First().IsSelected.Value = true;
		}

		void CreateCommands () {
			CommandShowBuilder = Container.Factory.CreateCallback (Container, ExecuteShowBuilder, new LocalizedText ("Builder"));
			CommandShowPublish = Container.Factory.CreateCallback (Container, ExecuteShowPublish, new LocalizedText ("Publish"));
		}

		/// <summary>
		/// Each key here is also a name that CreateTemplateFilter and CreateStandardFilter pass to
		/// CreateFilterField, so a filter name with no entry here makes that lookup fail. The
		/// folder choosers get the folder constant as Key, not the dictionary key, and are filled
		/// asynchronously. The dictionary initializer throws if two keys are equal.
		/// </summary>
		public Dictionary<string, BuilderFilterChooser> CreateChoosers () {
			return new Dictionary<string, BuilderFilterChooser>
			{
				{ Msg.ASSET_TEMPLATES, CreateChooserFolder (Msg.FOLDER_TEMPLATES, true, false) },
				{ Msg.NAME_SIZE, CreateChooserSize () },
				{ Msg.ORIENTATION, CreateChooserOrientation () },
				{ Msg.LANGUAGE, CreateChooserLanguage () },
				{ Msg.ASSET_LOGOS, CreateChooserFolder (Msg.FOLDER_LOGOS, true, true) },
				{ Msg.ASSET_FRONTS, CreateChooserFolder (Msg.FOLDER_FRONTS, true, true) },
				{ Msg.ASSET_BACKCOVERS, CreateChooserFolder (Msg.FOLDER_BACKCOVERS, true, true) },
			};
		}

		/// <summary>
		/// The tree has five top-level steps: template, information, a placements folder
		/// (capabilities slide, agenda table of contents, dividers), a folder with front, back
		/// cover, fourteen sections and two finish slots, and finalization. Only the template step
		/// uses the template filter; all the others share the standard filter. One comparer
		/// instance is shared by every content node.
		/// </summary>
		public BuilderNodeBase CreateProcess () {
			var filterTemplate = CreateTemplateFilter ();
			var filterStandard = CreateStandardFilter ();
			var comparer = CreateComparer ();
			return new BuilderNodeRoot (Container, Msg.SELECT_FROM, new BuilderNodeBase[] {
					new BuilderNodeContent(Container, Msg.NAME_TEMPLATE, IndexEntryType.Template, SectionType.NoSection, SelectionType.Single, Msg.NAME_OPTIONAL_COVER, filterTemplate, comparer, Msg.DESC_OPTIONAL_COVER),
					new BuilderNodeInformation(Container, Msg.NAME_INFORMATION),
					new BuilderNodeBase(Container, Msg.FOLDER_PLACEMENTS, new TreeNode[] {
						new BuilderNodeContent(Container, Msg.NAME_CAPABILITIES_SLIDE, IndexEntryType.Slide, SectionType.NoSection, SelectionType.Single, Msg.NAME_OPTIONAL_CAPABILITIES_ADDITIONAL_SPACE, filterStandard, comparer, Msg.DESC_CAPABILIITES_ADDITIONAL_SPACE),
						new BuilderNodeAgenda(Container, Msg.NAME_AGENDA, AgendaSlideType.TOC, Msg.NAME_OPTIONAL_AGENDA_SLIDE, filterStandard, comparer),
						new BuilderNodeAgenda(Container, Msg.NAME_DIVIDERS, AgendaSlideType.Divider, Msg.NAME_OPTIONAL_DIVIDER_SLIDE, filterStandard, comparer)
					}),
					new BuilderNodeBase(Container, Msg.FOLDER_OTHER_CONTENT, new TreeNode[] {
						new BuilderNodeContent(Container, Msg.NAME_FRONT, new [] { IndexEntryType.Slide, IndexEntryType.Deck }, SectionType.NoSection, SelectionType.MultiOrNone, Msg.NAME_OPTIONAL_FRONT, filterStandard, comparer, null),
						new BuilderNodeContent(Container, Msg.NAME_BACKCOVER, new [] { IndexEntryType.Slide, IndexEntryType.Deck }, SectionType.Section, SelectionType.MultiOrNone, Msg.NAME_OPTIONAL_BACKCOVER, filterStandard, comparer, null),
						new BuilderNodeContent(Container, Msg.DESC_SECTION01, new [] { IndexEntryType.Slide, IndexEntryType.Deck }, SectionType.Section, SelectionType.MultiOrNone, Msg.NAME_OPTIONAL_SECTIONN.Format(1), filterStandard, comparer, null),
						new BuilderNodeContent(Container, Msg.DESC_SECTION02, new [] { IndexEntryType.Slide, IndexEntryType.Deck }, SectionType.Section, SelectionType.MultiOrNone, Msg.NAME_OPTIONAL_SECTIONN.Format(2), filterStandard, comparer, null),
						new BuilderNodeContent(Container, Msg.DESC_SECTION03, new [] { IndexEntryType.Slide, IndexEntryType.Deck }, SectionType.Section, SelectionType.MultiOrNone, Msg.NAME_OPTIONAL_SECTIONN.Format(3), filterStandard, comparer, null),
						new BuilderNodeContent(Container, Msg.DESC_SECTION04, new [] { IndexEntryType.Slide, IndexEntryType.Deck }, SectionType.Section, SelectionType.MultiOrNone, Msg.NAME_OPTIONAL_SECTIONN.Format(4), filterStandard, comparer, null),
						new BuilderNodeContent(Container, Msg.DESC_SECTION05, new [] { IndexEntryType.Slide, IndexEntryType.Deck }, SectionType.Section, SelectionType.MultiOrNone, Msg.NAME_OPTIONAL_SECTIONN.Format(5), filterStandard, comparer, null),
						new BuilderNodeContent(Container, Msg.DESC_SECTION06, new [] { IndexEntryType.Slide, IndexEntryType.Deck }, SectionType.Section, SelectionType.MultiOrNone, Msg.NAME_OPTIONAL_SECTIONN.Format(6), filterStandard, comparer, null),
						new BuilderNodeContent(Container, Msg.DESC_SECTION07, new [] { IndexEntryType.Slide, IndexEntryType.Deck }, SectionType.Section, SelectionType.MultiOrNone, Msg.NAME_OPTIONAL_SECTIONN.Format(7), filterStandard, comparer, null),
						new BuilderNodeContent(Container, Msg.DESC_SECTION08, new [] { IndexEntryType.Slide, IndexEntryType.Deck }, SectionType.Section, SelectionType.MultiOrNone, Msg.NAME_OPTIONAL_SECTIONN.Format(8), filterStandard, comparer, null),
						new BuilderNodeContent(Container, Msg.DESC_SECTION09, new [] { IndexEntryType.Slide, IndexEntryType.Deck }, SectionType.Section, SelectionType.MultiOrNone, Msg.NAME_OPTIONAL_SECTIONN.Format(9), filterStandard, comparer, null),
						new BuilderNodeContent(Container, Msg.DESC_SECTION10, new [] { IndexEntryType.Slide, IndexEntryType.Deck }, SectionType.Section, SelectionType.MultiOrNone, Msg.NAME_OPTIONAL_SECTIONN.Format(10), filterStandard, comparer, null),
						new BuilderNodeContent(Container, Msg.DESC_SECTION11, new [] { IndexEntryType.Slide, IndexEntryType.Deck }, SectionType.Section, SelectionType.MultiOrNone, Msg.NAME_OPTIONAL_SECTIONN.Format(11), filterStandard, comparer, null),
						new BuilderNodeContent(Container, Msg.DESC_SECTION12, new [] { IndexEntryType.Slide, IndexEntryType.Deck }, SectionType.Section, SelectionType.MultiOrNone, Msg.NAME_OPTIONAL_SECTIONN.Format(12), filterStandard, comparer, null),
						new BuilderNodeContent(Container, Msg.DESC_SECTION13, new [] { IndexEntryType.Slide, IndexEntryType.Deck }, SectionType.Section, SelectionType.MultiOrNone, Msg.NAME_OPTIONAL_SECTIONN.Format(13), filterStandard, comparer, null),
						new BuilderNodeContent(Container, Msg.DESC_SECTION14, new [] { IndexEntryType.Slide, IndexEntryType.Deck }, SectionType.Section, SelectionType.MultiOrNone, Msg.NAME_OPTIONAL_SECTIONN.Format(14), filterStandard, comparer, null),
						new BuilderNodeContent(Container, Msg.DESC_FINISH, new [] { IndexEntryType.Slide, IndexEntryType.Deck }, SectionType.Section, SelectionType.Single, Msg.NAME_OPTIONAL_FINISH, filterStandard, comparer, null),
						new BuilderNodeContent(Container, Msg.DESC_FINISH_2, new [] { IndexEntryType.Slide, IndexEntryType.Deck }, SectionType.Section, SelectionType.SingleOrNone, Msg.NAME_OPTIONAL_FINISH_2, filterStandard, comparer, null)
					}),
					new BuilderNodeFinalization(Container, Msg.NAME_FINALIZE)
				});
		}

		/// <summary>
		/// The result is the AND of two groups: an OR over the logo and template choosers, and an
		/// AND over size, orientation and language. An entry passes when either asset chooser
		/// matches and all three format choosers match.
		/// </summary>
		public BuilderFilterNode CreateTemplateFilter () {
			var filter = Container.Factory.Create<BuilderFilterNode> (Container, FilterMode.And);
			var filterVertical = Container.Factory.Create<BuilderFilterNodeVertical> (Container, FilterMode.Or);
			filterVertical.AddNode (CreateVerticalFilters (FilterMode.Or, Msg.ASSET_LOGOS, Msg.ASSET_TEMPLATES));
			filter.AddNode (filterVertical);
			filter.AddNode (CreateVerticalFilters (FilterMode.And, Msg.NAME_SIZE, Msg.ORIENTATION, Msg.LANGUAGE));
			return filter;
		}

		/// <summary>
		/// Same shape as the template filter, but the OR group also takes a second OR node for the
		/// fronts and back covers choosers.
		/// </summary>
		public BuilderFilterNode CreateStandardFilter () {
			var filter = Container.Factory.Create<BuilderFilterNode> (Container, FilterMode.And);
			var filterVertical = Container.Factory.Create<BuilderFilterNodeVertical> (Container, FilterMode.Or);
			filterVertical.AddNode (CreateVerticalFilters (FilterMode.Or, Msg.ASSET_LOGOS, Msg.ASSET_TEMPLATES));
			filterVertical.AddNode (CreateVerticalFilters (FilterMode.Or, Msg.ASSET_FRONTS, Msg.ASSET_BACKCOVERS));
			filter.AddNode (filterVertical);
			filter.AddNode (CreateVerticalFilters (FilterMode.And, Msg.NAME_SIZE, Msg.ORIENTATION, Msg.LANGUAGE));
			return filter;
		}

		/// <summary>
		/// Sizes are in points. A4 is 595.375 wide and Letter is 612 wide; the item filter compares
		/// only the width, within 0.1.
		/// </summary>
		public BuilderFilterChooser CreateChooserSize () {
			return CreateItemFilterChooser (false,
			                                CreateItemFilter (Msg.NAME_A4, 595.375f, 842f),
			                                CreateItemFilter (Msg.NAME_LETTER, 612f, 792f));
		}

		/// <summary>
		/// Each option compares the slide orientation field with the name of the MsoOrientation
		/// value.
		/// </summary>
		public BuilderFilterChooser CreateChooserOrientation () {
			return CreateItemFilterChooser (false,
			                                BuilderFilterNode.CreateItemFilter (Container, new LocalizedText (Msg.ORIENTATION_PORTRAIT), () => CreateItemPortrait ()),
			                                BuilderFilterNode.CreateItemFilter (Container, new LocalizedText (Msg.ORIENTATION_LANDSCAPE), () => CreateItemLandscape ()));
		}

		/// <summary>
		/// Each option matches a slide whose primary language is any one of its listed ids. For
		/// example, a UK English slide matches the English option.
		/// </summary>
		public BuilderFilterChooser CreateChooserLanguage () {
			return CreateItemFilterChooser (false,
			                                CreateItemFilter (Msg.LANGUAGE_ENGLISH,
			                                                  MsoLanguageID.msoLanguageIDEnglishAUS,
			                                                  MsoLanguageID.msoLanguageIDEnglishBelize,
			                                                  MsoLanguageID.msoLanguageIDEnglishCanadian,
			                                                  MsoLanguageID.msoLanguageIDEnglishCaribbean,
			                                                  MsoLanguageID.msoLanguageIDEnglishIndonesia,
			                                                  MsoLanguageID.msoLanguageIDEnglishIreland,
			                                                  MsoLanguageID.msoLanguageIDEnglishJamaica,
			                                                  MsoLanguageID.msoLanguageIDEnglishNewZealand,
			                                                  MsoLanguageID.msoLanguageIDEnglishPhilippines,
			                                                  MsoLanguageID.msoLanguageIDEnglishSouthAfrica,
			                                                  MsoLanguageID.msoLanguageIDEnglishTrinidadTobago,
			                                                  MsoLanguageID.msoLanguageIDEnglishUK,
			                                                  MsoLanguageID.msoLanguageIDEnglishUS,
			                                                  MsoLanguageID.msoLanguageIDEnglishZimbabwe),
			                                CreateItemFilter (Msg.LANGUAGE_CHINESE,
			                                                  MsoLanguageID.msoLanguageIDSimplifiedChinese,
			                                                  MsoLanguageID.msoLanguageIDTraditionalChinese,
			                                                  MsoLanguageID.msoLanguageIDChineseHongKongSAR,
			                                                  MsoLanguageID.msoLanguageIDChineseMacaoSAR,
			                                                  MsoLanguageID.msoLanguageIDChineseSingapore));
		}

		/// <summary>
		/// RunAsync is called and not awaited, so this method returns the chooser before the
		/// initializer has added the folder's items.
		/// </summary>
		public BuilderFilterChooser CreateChooserFolder (string folder, bool isMandatory, bool hasNoSelection) {
			var chooser = CreateItemFilterChooser (isMandatory);
			chooser.Key = folder;
			Container.Factory.Create<DocChooserDirectoryInitializer> (Container, chooser, folder, hasNoSelection).RunAsync ();
			return chooser;
		}

		/// <summary>
		/// An "all" item is put in front of the given items. Its factory returns null rather than a
		/// filter. The dictionary is keyed by item title, so two items with the same title make
		/// ToDictionary throw. The object initializer sets Container and IsMandatoryGroupingKey
		/// after the two-argument constructor has set the flag to false.
		/// </summary>
		public BuilderFilterChooser CreateItemFilterChooser (bool isMandatory, params ItemFilter[] items) {
			return new BuilderFilterChooser (Container, BuilderFilterNode.CreateItemFilter (Container, new LocalizedText (Msg.OPTION_ALL), () => null).ToScalarArray ().Concat (items).ToDictionary (item => item.Title, item => item)) {
				Container = Container,
				IsMandatoryGroupingKey = isMandatory
			};
		}

		/// <summary>
		/// The lambda captures width and builds a new FilterMath on each call. The field is
		/// compared with width, allowing a difference of 0.1, so a Letter option with width 612
		/// matches a slide width of 612.05 but not one of 612.2. Height is not passed to the
		/// filter.
		/// </summary>
		ItemFilter CreateItemFilter (string name, float width, float height) {
			return BuilderFilterNode.CreateItemFilter (Container, new LocalizedText (name), () => {
				var result = Container.Factory.Create<FilterMath> (Container);
				result.Field = IndexEntry.FIELD_SLIDE_WIDTH;
				result.Value = width;
				result.Delta = 0.1f;
				result.Criteria = FilterMathCriteria.Subset;
				return result;
			});
		}

		/// <summary>
		/// Builds one FilterFieldString per id, each comparing the primary language field with the
		/// enum name from id.ToString(). The Any criteria lets one match be enough. The ids array
		/// is captured, and the filters are rebuilt each time the lambda runs.
		/// </summary>
		ItemFilter CreateItemFilter (string name, params MsoLanguageID[] ids) {
			return BuilderFilterNode.CreateItemFilter (Container, new LocalizedText (name), () => {
				var filter = Container.Factory.Create<FilterMultiple> (Container);
				filter.Criteria = FilterMultipleCriteria.Any;
				filter.Filters = ids.Select (id => { var result = Container.Factory.Create<FilterFieldString>(Container); result.Field = IndexEntry.FIELD_SLIDE_PRIMARY_LANGUAGE; result.Value = id.ToString (); return result; }).ToArray ();
				return filter;
			});
		}

		/// <summary>
		/// The match relies on the index storing orientation as the enum name, the same text
		/// ToString() gives here.
		/// </summary>
		FilterBase CreateItemPortrait () {
			return new FilterFieldString (Container,
			                              IndexEntry.FIELD_SLIDE_ORIENTATION,
			                              MsoOrientation.msoOrientationVertical.ToString ());
		}

		FilterBase CreateItemLandscape () {
			return new FilterFieldString (Container,
			                              IndexEntry.FIELD_SLIDE_ORIENTATION,
			                              MsoOrientation.msoOrientationHorizontal.ToString ());
		}

		/// <summary>
		/// Wraps one BuilderFilterField per name in a single node, combined by mode.
		/// </summary>
		TreeNode CreateVerticalFilters (FilterMode mode, params string[] names) {
			var result = Container.Factory.Create<BuilderFilterNode> (Container, mode);
			foreach (var folder in names)
				result.AddNode (CreateFilterField (folder));
			return result;
		}

		/// <summary>
		/// The name serves both as the Choosers key and as the text placed in the two labels; a
		/// name with no chooser makes the indexer throw KeyNotFoundException.
		/// </summary>
		TreeNode CreateFilterField (string folder) {
			return new BuilderFilterField (Container, new LocalizedText (string.Format (Msg.FILTER_EQUALS_CHOOSE, Msg.ASSET, folder)),
			                               new LocalizedText (string.Format (Msg.FILTER_EQUALS_ANY, Msg.ASSET, folder)),
			                               Choosers [folder]);
		}

		/// <summary>
		/// Orders library items by subfolder in the order logos, fronts, back covers, templates.
		/// </summary>
		public IComparer<object> CreateComparer () {
			return new ComparerLibrarySubfolderOrder (Msg.FOLDER_LOGOS, Msg.FOLDER_FRONTS, Msg.FOLDER_BACKCOVERS, Msg.FOLDER_TEMPLATES);
		}

		public CommandBase CommandShowBuilder { get; set; }
		public CommandBase CommandShowPublish { get; set; }

		public BuilderNodeBase Process { get; set; }

		public BuilderNavigationRoot Navigation { get; set; }

		public BuilderPreviews Previews { get; set; }

		public DocObj<bool> IsShowingBuilderWindow { get; set; }

		public Dictionary<string, BuilderFilterChooser> Choosers { get; set; }

		[Inject]
		public Library.Library Library { get; set; }

		/// <summary>
		/// Only sets the flag; code bound to IsShowingBuilderWindow opens the window.
		/// </summary>
		void ExecuteShowBuilder () {
			IsShowingBuilderWindow.Value = true;
		}

		/// <summary>
		/// Closes this window first, then runs the command registered under Msg.PUBLISH.
		/// </summary>
		void ExecuteShowPublish () {
			CommandClose.Execute (null);
			Container.CommandById (Msg.PUBLISH).Execute (null);
		}
	}

	/// <summary>
	/// A chooser of ItemFilter values. It adds a mandatory flag and a key that BuilderDocument sets
	/// to the folder name for folder choosers.
	/// </summary>
	public class BuilderFilterChooser : DocObjChooser<ItemFilter> {
		/// <summary>
		/// Creates its own test container instead of taking one from the caller.
		/// </summary>
		public BuilderFilterChooser () : base(Container.CreateTestContainer ()) {}

		/// <summary>
		/// Defaults to a non-mandatory chooser with a null key.
		/// </summary>
		public BuilderFilterChooser (Container container, IEnumerable<KeyValuePair<string, ItemFilter>> items) : this(container, items, false, null) {}

		/// <summary>
		/// Container is set here as well as by the base constructor, which is given the same
		/// container.
		/// </summary>
		public BuilderFilterChooser (Container container, IEnumerable<KeyValuePair<string, ItemFilter>> items, bool isMandatory, object key) : base(container, items) {
			Container = container;
			IsMandatoryGroupingKey = isMandatory;
			Key = key;
		}

		/// <summary>
		/// Set from isMandatory; the constructor given only the items leaves it false.
		/// </summary>
		public bool IsMandatoryGroupingKey { get; set; }

		/// <summary>
		/// Null unless set; CreateChooserFolder sets it to the folder constant.
		/// </summary>
		public object Key { get; set; }
	}
}
