/*
 * Assembles a new PowerPoint presentation from a builder process tree. Run collects its inputs by
 * querying the process's descendants: the first chosen template, content nodes with picked slides
 * or decks, the first TOC and divider agenda nodes, the information node, and the finalization
 * node's save path. CreateTasks turns these into a single task tree, which is handed to
 * Container.ProcessSlicedInUiThread with OnError as the error handler. The destination
 * presentation and the agenda settings are created while the tree is being built, but slide
 * insertion, saving and the other steps run later as tasks.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Agenda.Models;
using CalvaTia.Builder.Tasks;
using CalvaTia.Library.Commands;
using CalvaTia.Library.Index;
using CalvaTia.Library.Jobs;
using CalvaTia.Library.Models;
using CalvaTia.PptApi;
using CalvaTia.PptApi.Extensions;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.IO;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using static MelmeTor.Threading.Tasks;

namespace CalvaTia.Builder.Models
{

	public class BuilderGenerator : ModelBase
	{

		public BuilderGenerator(Container container, BuilderNodeBase process)
			: base(container)
		{
			Process = process;
			// Resolves injected members such as PptApi, which CreateNewPresentation needs when no
			// template is picked.
			container.ResolveDependencies(this);
		}

		PptApi.PptApi pptApi;
		[Inject]
		public PptApi.PptApi PptApi
		{
			get { return pptApi; }
			set { pptApi = value; }
		}

		BuilderNodeBase process;
		public BuilderNodeBase Process
		{
			get { return process; }
			set { process = value; }
		}

		public virtual void Run()
		{
			// Arguments are evaluated in order, so the destination presentation is created, and
			// emptied if it comes from a template, before any task exists.
			Node tasks = CreateTasks(
				destination: CreateNewPresentation(),
				filePath: PresentationPath(),
				slideNodes: NodesWithSelectedSlides(),
				tocNode: NodeWithSelectedAgenda(AgendaSlideType.TOC),
				dividerNode: NodeWithSelectedAgenda(AgendaSlideType.Divider),
				informationNode: NodeInformation(),
				templateLanguage: TryParseTemplateLanguage()
			);
			Container.ProcessSlicedInUiThread(tasks, OnError);
		}

		public virtual string TryParseTemplateLanguage()
		{
			LibraryItem item = FirstTemplate();
			// Only the template's first entry decides the language. msoLanguageIDNone, or having
			// no template at all, yields an empty string; for example, LCID 1033 gives "en".
			if (item.IsNotNull() && item.Entries.First().Language != MsoLanguageID.msoLanguageIDNone)
			{
				return new CultureInfo((int)item.Entries.First().Language).TwoLetterISOLanguageName;
			}
			return String.Empty;
		}

		public virtual Presentation CreateNewPresentation()
		{
			LibraryItem item = FirstTemplate();
			Presentation destination;
			if (item.IsNotNull())
			{
				// With a template, the presentation opens as a copy of the template's entries and
				// then has every slide deleted, so only its design remains.
				destination = Container.Factory.Create<CommandOpenAsNewPresentation>(Container, item.Entries).OpenPresentation();
				destination.DeleteAllSlides();
			}
			else
			{
				// msoTrue opens the new blank presentation in a window.
				destination = PptApi.Application.Presentations.Add(MsoTriState.msoTrue);
			}
			return destination;
		}

		public virtual FileInfo PresentationPath()
		{
			// Single requires exactly one finalization node in the tree. A null parsed path makes
			// CreateTasks leave out the save step.
			return FileUtils.ParsePathSave(Process.AllChildren().OfType<BuilderNodeFinalization>().Single().FilePath.Value);
		}

		public virtual IEnumerable<BuilderNodeContent> NodesWithSelectedSlides()
		{
			// A content node qualifies if it accepts slides or decks and has at least one picked
			// item, so a node that accepts only templates is left out.
			return Process.AllChildren().OfType<BuilderNodeContent>()
				.Where(a => a.EntryTypes.Contains(IndexEntryType.Slide) || a.EntryTypes.Contains(IndexEntryType.Deck))
				.Where(a => a.Selection.Children.Any())
			;
		}

		public virtual BuilderNodeAgenda NodeWithSelectedAgenda(AgendaSlideType type)
		{
			// Only the first agenda node of each type with a pick is used; later ones are ignored.
			return Process.AllChildren().OfType<BuilderNodeAgenda>().Where(a => a.LayoutType == type && a.Selection.Children.Any()).FirstOrDefault();
		}

		public virtual BuilderNodeInformation NodeInformation()
		{
			// Yields null when the tree holds no information node.
			return Process.AllChildren().OfType<BuilderNodeInformation>().SingleOrDefault();
		}

		public virtual Node CreateTasks(Presentation destination, FileInfo filePath, IEnumerable<BuilderNodeContent> slideNodes, BuilderNodeAgenda tocNode, BuilderNodeAgenda dividerNode, BuilderNodeInformation informationNode, string templateLanguage)
		{
			// Child order is execution order: slides and sections, the TOC layout, the divider
			// layout, the agenda update, the save, the information tasks, clearing the clipboard,
			// then garbage collection.
			Node node = new Node(Container);
			node.AddNodeRange(CreateSlideAndSectionTasks(slideNodes, destination, templateLanguage));
			bool toc = tocNode.IsNotNull();
			if (toc) node.AddNode(CreateAgendaLayoutTasks(tocNode, destination));
			bool divider = dividerNode.IsNotNull();
			if (divider) node.AddNode(CreateAgendaLayoutTasks(dividerNode, destination));
			// A single update pass covers both agenda kinds and is told which of them were
			// applied.
			if (toc || divider) node.AddNode(CreateAgendaUpdateTasks(destination, toc, divider));
			if (filePath.IsNotNull())
			{
				// The lambda reads destination and filePath when the task runs, not when the tree
				// is built.
				node.AddNode(new Invoke(Container, () => destination.SaveAs(filePath.FullName)));
			}
			node.AddNode(informationNode.CreateTasks(destination));
			node.AddNode(new ClearClipboard(Container));
			node.AddNode(new MelmeTor.Threading.Tasks.GC(Container));
			return node;
		}

		public virtual IEnumerable<TaskBase> CreateSlideAndSectionTasks(IEnumerable<BuilderNodeContent> slideNodes, Presentation destination, string templateLanguage)
		{
			// The clipboard is saved before the first insert task in this sequence and restored
			// after the last one.
			yield return new SaveClipboard(Container);
			foreach (BuilderNodeContent node in slideNodes)
			{
				// A section step's section starts at the first slide it appends (read when its tasks run).
				var firstSlideIndex = new DocObj<int>(Container);
				// For example, if the destination holds 4 slides when this task runs, the value
				// becomes 5, the 1-based index of the first slide this node inserts.
				yield return new Invoke(Container, () => firstSlideIndex.Value = destination.Slides.Count + 1);
				IndexEntry templateEntry = node.TemplateEntry();
				// Falls back to the first picked template; with no content template chosen at all,
				// FirstTemplate returns null and the entry stays null.
				if (templateEntry.IsNull() && FirstTemplate().IsNotNull()) templateEntry = FirstTemplate().Entries.First();
				foreach (LibraryItem selectedLibraryItem in node.Selection.Children)
				{
					if (selectedLibraryItem.IsNotNull() && !selectedLibraryItem.Entries.Any()) //can't parse entry from selected node
					{
						// The fallback entry is written into the selected item itself, so it stays
						// on the selection after this run.
						selectedLibraryItem.Entries = new IndexEntry[] { node.SourceEntry() };
					}
					// Decks expand into the slide entries they contain, while other items
					// contribute only their first entry. Entry types other than Slide and
					// SlideLayout are skipped.
					foreach (IndexEntry entry in Entries(selectedLibraryItem))
					{
						if (entry.IsNotNull() && entry.Type.IsAnyOf(IndexEntryType.Slide, IndexEntryType.SlideLayout))
						{
							// Each slide entry gets its own insert command carrying the node's
							// loading and formatting options. Text replacement from the template
							// is switched on only when the picked item has related entries.
							var task = Container.Factory.Create<CommandInsertSlideByEntries>(Container, entry.ToScalarArray(), destination, node);
							task.CommandInsertSlide.Template = templateEntry;
							task.LoadSlideMasterOnly = node.SlideMasterOnly.Value;
							task.LoadAllLayouts = node.AllLayouts.Value;
							task.LoadLayout = node.Layout.Value;
							task.CommandInsertSlide.ImageFormatting = node.ImageFormatting;
							task.CommandInsertSlide.ActivateReplaceTextWidthTemplate = selectedLibraryItem.RelatedEntries.Any();
							task.CommandInsertSlide.TemplateLanguage = templateLanguage;
							yield return task;
						}
					}
				}
				// The section task is queued after this node's insert tasks, so firstSlideIndex is
				// already set when the section task reads it.
				if (node.SectionType == SectionType.Section)
					yield return new TaskCreateSection(Container, destination, node.Annotation.Title.ToString(), firstSlideIndex);
			}
			yield return new RestoreClipboard(Container);
			// slideNodes is the deferred query from NodesWithSelectedSlides, so Count runs it
			// again against the tree as it is at that moment.
			yield return new ResetChartProgress(Container, slideNodes.Count());
		}

		public virtual TaskBase CreateAgendaLayoutTasks(BuilderNodeAgenda node, Presentation destination)
		{
			// Only the first picked LibraryItem of the agenda node is applied.
			LibraryItem item = node.Selection.ChildrenOfType<LibraryItem>().First();
			return Container.Factory.Create<CalvaTia.Agenda.Tasks.TasksAgendaApplyFromLibrary>(Container, item.Entries, destination, node.LayoutType).CreateTasks();
		}

		public virtual TaskBase CreateAgendaUpdateTasks(Presentation destination, bool toc, bool dividers)
		{
			// The settings are created and applied to destination immediately, while the tree is
			// being built, not when its tasks run.
			AgendaSettings settings = AgendaSettings.Create(Container, destination);
			settings.TOC.Value = toc;
			settings.Dividers.Value = dividers;
			settings.Apply(destination);
			return Container.Factory.Create<CalvaTia.Agenda.Tasks.TasksAgendaUpdate>(Container, destination, true).CreateTasks();
		}

		protected virtual void OnError(Exception ex)
		{
			// Errors from task processing are shown as a UI message with the default title and
			// empty text.
			Execute.OnExceptionUIErrorMessage(Container, ExceptionGuardCatchAndShowMessage.DEFAULT_TITLE, new LocalizedText(""), ex);
		}

		LibraryItem FirstTemplate()
		{
			// Takes the first item picked in any content node that accepts templates, in tree
			// order. If that first pick is not a LibraryItem, the as cast returns null.
			return Process.AllChildren().OfType<BuilderNodeContent>()
				.Where(a => a.EntryTypes.Contains(IndexEntryType.Template))
				.SelectMany(a => a.Selection.Children)
				.FirstOrDefault() as LibraryItem;
		}

		IEnumerable<IndexEntry> Entries(LibraryItem item)
		{
			// Only the first entry decides the result. A deck is loaded synchronously through
			// RunCore, and the first entry of each of its child items is returned. Any other item
			// returns its first entry wrapped by ToScalarArray.
			if (item.Entries.First().Type == IndexEntryType.Deck)
			{
				LoadDeckItemsJob loadDeckJob = Container.Factory.Create<LoadDeckItemsJob>(Container, new LibraryDeck(Container, item.Entries.First().ToScalarArray(), item.Features), true);
				loadDeckJob.RunCore();
				return loadDeckJob.Deck.ChildrenOfType<LibraryItem>().Select(a => a.Entries.First());
			}
			return item.Entries.First().ToScalarArray();
		}

	}

}
