/*
 * Rebuilds a presentation's agenda slides as a tree of deferred PowerPoint tasks, wrapped between
 * two agenda transaction markers. CreateTasks switches the window to normal view, adds the agenda
 * layout if it is missing, deletes the old agenda slides, and then adds a late-built node. When
 * that node runs, it reads the sections again, builds table-of-contents and divider slides, links
 * each entry to its first slide and reselects the slide that was selected before. Section analysis
 * and the saved selection are taken when the tree is built, while the slide building runs only
 * when the tree executes.
 */
namespace CalvaTia.Agenda.Tasks
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Microsoft.Office.Interop.PowerPoint;
	using CalvaTia.Agenda.Models;
	using CalvaTia.Library;
	using CalvaTia.Library.Index;
	using CalvaTia.PptApi;
	using CalvaTia.PptApi.Extensions;
	using CalvaTia.WindowManagement;
	using MelmeTor;
	using MelmeTor.Application.Localization;
	using MelmeTor.Extensions;
	using MelmeTor.Model;
	using MelmeTor.Threading;
	using static MelmeTor.Threading.Tasks;
	using Application = Microsoft.Office.Interop.PowerPoint.Application;

	public partial class TasksAgendaUpdate : Base, ITasksFactory
	{
		[Inject]
		public Agenda                   Agenda           { get; set; }

		[Inject]
		public Library                  Library          { get; set; }

		[Inject]
		public PptApi                   PptApi           { get; set; }

		[Inject]
		public WindowManagement         WindowManagement { get; set; }

		public Presentation             Presentation           { get; set; }
		/// <summary>
		/// When true, the layout tasks are skipped and the late agenda-building node is added even
		/// if the presentation yields no entries.
		/// </summary>
		public bool                     ForceEntriesTasks      { get; set; }
		/// <summary>
		/// Handed on to the library apply tasks created in CreateAgendaLayoutTasks.
		/// </summary>
		public bool                     UseCurrentAgendaSettings { get; set; }

		/// <summary>
		/// Targets the presentation that is active at construction time, with ForceEntriesTasks
		/// off.
		/// </summary>
		public TasksAgendaUpdate(Container container) : this(container, container.ComponentByType<PptApi>().Application.ActivePresentation, false)
		{
		}

		public TasksAgendaUpdate(Container container,
		                         Presentation presentation,
		                         bool         forceEntriesTasks) : base(container)
		{
			Presentation      = presentation;
			ForceEntriesTasks = forceEntriesTasks;

			// The [Inject] properties stay unset until this call, so it comes after the other
			// assignments and before any task is built.
			Container.ResolveDependencies(this);
		}

		public virtual TaskBase CreateTasks()
		{
			Node tasks = new Node(Container);

			tasks.AddNode(new TasksAgenda.Transaction(Container, 1));

			tasks.AddNode(SetNormalView());
			
			if (!ForceEntriesTasks)
			{
                tasks.AddNode(CreateAgendaLayoutTasks());
			}

			tasks.AddNode(DeleteAgendaSlides());

			// Both CreateAgendaEntries and GetLastSeletedSlideIndex run here, at build time, not
			// when the tasks execute; CreateAgendaEntries can already add sections to the
			// presentation at this point.
			if (ForceEntriesTasks || CreateAgendaEntries().Any())
			{
				int lastSlideIndex = GetLastSeletedSlideIndex();

				// Deferred so that entries and slides are computed after the earlier tasks have
				// deleted the old agenda slides and applied the layout.
				tasks.AddNode(new InvokeLater(Container, () =>
				{
					AgendaEntries currentAgendaEntries = CreateAgendaEntries();

					// Entry names are joined with ", " into one string for Agenda.GetEntries; the
					// filter sees the settings' special slides followed by the current section
					// entries.
					DocObj<AgendaEntries> allAgendaEntries = Agenda.GetEntries(Utils.EnumerableToString(from entry in FilterAgendaEntries(Agenda.Settings.SpecialSlides.Concat(currentAgendaEntries).ToArray(), currentAgendaEntries)
																										select entry.AgendaName, ", "));

					List<AgendaSlide> allAgendaSlides = new List<AgendaSlide>();

					// A builder for each type of agenda slide that the settings switch on: the table of
					// contents first, then the dividers.
					AgendaSettings settings = AgendaSettings.Create(Container, Presentation);
					foreach (AgendaSlideType type in new[] { AgendaSlideType.TOC, AgendaSlideType.Divider }.Where(type => (type == AgendaSlideType.TOC ? settings.TOC : settings.Dividers).Value))
					{
						AgendaSlideBuilder agendaSlideBuilder = new AgendaSlideBuilder(Container, allAgendaEntries, WindowManagement.ActiveWindowContext.Window, type);

						allAgendaSlides.AddRange(agendaSlideBuilder.CreateAgendaSlides(allAgendaEntries));
					}

					foreach (var slide in allAgendaSlides)
					{
						// Every new slide gets the same position, one past the current last slide,
						// e.g. 13 for a 12-slide deck; the slides are not inserted here.
						slide.PptIndex          = Presentation.Slides.Count + 1;
						slide.String.DocumentId = Presentation.FullName;
					}

					// The rows link to the slides' places once the agenda slides stand; the slide that
					// was selected is selected again at the end.
					return new Node(Container, AddMissingSectionMarker(allAgendaEntries), CreateAgendaEntriesTasks(allAgendaSlides, allAgendaEntries, Container.ComponentByType<Agenda>().Settings), MoveSlidesToCorrectPosition(lastSlideIndex));
				}));
			}

			// Closes the transaction opened by the first node with 1.
			tasks.AddNode(new TasksAgenda.Transaction(Container, -1));

			return tasks;
		}
		
		public virtual TaskBase SetNormalView()
		{
			return new Invoke(Container, () =>
			{
				DocumentWindow documentWindow = WindowManagement.ActiveWindowContext.Window;

				if (documentWindow.IsMasterView())
				{
					documentWindow.SetNormalView();
				}
		    });
		}

        public virtual TaskBase CreateAgendaLayoutTasks()
        {
			// With a layout already present, an empty node stands in so CreateTasks can add the
			// result unconditionally.
			if (!Presentation.HasAgendaLayout())
			{
				IndexEntry agendaLayout = Library.Index.Find(string.Empty, new FilterNode(Container, new FilterFieldString(Container, IndexEntry.FIELD_TYPE, IndexEntryType.TOC.ToString()), new FilterFieldString(Container, IndexEntry.FIELD_FILE, Agenda.DefaultAgendaFile))).FirstOrDefault();

				// Applies the library's TOC entry from the default agenda file if the index has
				// one; otherwise the apply tasks are built from the presentation alone.
				TasksAgendaApplyFromLibrary tasks = agendaLayout.IsNotNull() ? Container.Factory.Create<TasksAgendaApplyFromLibrary>(Container, agendaLayout.ToScalarArray(), Presentation, AgendaSlideType.Undefined) : Container.Factory.Create<TasksAgendaApplyFromLibrary>(Container, Presentation);
				
				tasks.UseCurrentAgendaSettings = UseCurrentAgendaSettings;

                return tasks.CreateTasks();
			}

            return new Node(Container);
        }

        public virtual TaskBase DeleteAgendaSlides()
		{
			return new Invoke(Container, () =>
			{
				// Layouts are preserved before the slides that use them are deleted.
				Presentation.PreserveAgendaLayouts();
				Presentation.DeleteAgendaSlides();
			});
		}

		public virtual AgendaEntries CreateAgendaEntries()
		{
			AgendaEntries agendaEntries = new AgendaEntries();

			SectionProperties sectionProperties = Presentation.SectionProperties;

			// A deck with zero or one section yields an empty AgendaEntries and is left unchanged.
			if (sectionProperties.Count > 1)
			{
				Sections sections = new Sections(sectionProperties, true);

				int offset = 0;

				// Selects each subsection that comes directly before a section starting a new
				// agenda, so an extra section with a localized name can be inserted at its place.
				foreach (var emptySubsection in (from section in sections
				                                 where section.SectionName.IsStartingNewAgenda
				                                 let previousSection =
					                                 sections.FirstOrDefault(
						                                 emptySection =>
							                                 emptySection.SectionIndex == section.SectionIndex - 1)
				                                 where previousSection.IsNotNull() && previousSection.SectionName.IsSubsection
				                                 select previousSection))
				{
					// Each insertion shifts later sections by one, hence the growing offset:
					// targets at 3 and 7 are inserted at 3 and 8.
					sectionProperties.AddSection(emptySubsection.PptIndex + offset++, new LocalizedText(487).ToString());
				}

				// Re-read because the insertions changed the section list.
				sections = new Sections(sectionProperties, true);

				sections.UpdateDurationsFromSubsections();

				sections.Apply(Presentation.SectionProperties);

				agendaEntries = new AgendaEntries(sections);
			}

			return agendaEntries;
		}

		int GetLastSeletedSlideIndex()
		{
			int result = -1;

			// Stays -1 unless agenda slides exist and a selected slide can be read; a failure
			// while reading is logged and also leaves -1.
			if (Presentation.HasAgendaSlides())
			{
				Slide activeSlide = null;

				try
				{
					activeSlide = PptApi.SelectedSlide(true);

					if (activeSlide.IsNotNull())
					{
						result = activeSlide.SlideIndex;
					}
				}
				catch (Exception ex)
				{
					Logger.LogException(ex);
				}

				if (result != -1)
				{
					// After saving the index, the selection moves to the first slide.
					Presentation.Slides[1].Select();
				}
			}

			return result;
		}

		TaskBase AddMissingSectionMarker(DocObj<AgendaEntries> agendaEntries)
		{
			return new Invoke(Container, () =>
			{
				AgendaEntry missingStartSectionEntry = null;

				foreach (AgendaEntry entry in agendaEntries.Value)
				{
					entry.PptSlideIndex = Presentation.SectionProperties.FirstSlide(entry.PptSectionIndex);

					// An entry whose section has no slides (-1) takes the first slide of the next
					// entry; only the immediate predecessor is filled, so two empty sections in a
					// row leave the first at -1.
					if (missingStartSectionEntry.IsNotNull() && missingStartSectionEntry.PptSlideIndex == -1)
					{
						missingStartSectionEntry.PptSlideIndex = entry.PptSlideIndex;
					}

					missingStartSectionEntry = entry;
				}
			});
		}

		TaskBase CreateAgendaEntriesTasks(IEnumerable<AgendaSlide> allAgendaSlides, DocObj<AgendaEntries> agendaEntries, AgendaSettings settings)
		{
			return new Invoke(Container, () =>
			{
				foreach (var agendaSlide in allAgendaSlides)
				{
					// Each slide is given its position in the list, so table-of-contents slides
					// are numbered before dividers.
					agendaSlide.Initialize(agendaEntries, settings, Utils.IndexOf(agendaSlide, allAgendaSlides));

					AddTasksBefore(agendaSlide.CreateTasksBefore());

					AddTasksAfter(agendaSlide.CreateTasksAfter());
				}
			});
		}

		TaskBase MoveSlidesToCorrectPosition(int slideIndex)
		{
			return new Invoke(Container, () =>
			{
				if (slideIndex > -1)
				{
					// The saved value is a position, not a slide identity, so whichever slide now
					// sits at that position is selected and shown.
					for (int i = 1; i <= Presentation.Slides.Count; i++)
					{
						if (Presentation.Slides[i].SlideIndex.Equals(slideIndex))
						{
							Presentation.Slides[i].Select();

							PptApi.View.GotoSlide(slideIndex);
						}
					}
				}
			});
		}

		public IEnumerable<AgendaEntry> FilterAgendaEntries(IEnumerable<AgendaEntry> allAgendaEntries, IEnumerable<AgendaEntry> currentAgendaEntries)
		{
			// If any current entry is a first section, only first-section entries from the full
			// list, special slides included, are kept; otherwise special slides are dropped and
			// current entries that start a new agenda are removed.
			if (currentAgendaEntries.Any(entry => entry.IsFirstSection))
			{
				return from entry in allAgendaEntries where entry.IsFirstSection select entry;
			}

			return from entry in currentAgendaEntries where !entry.IsStartingNewAgenda select entry;
		}
	}
}
