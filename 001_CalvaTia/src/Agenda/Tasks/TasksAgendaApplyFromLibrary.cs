/*
 * Builds a task chain that replaces a presentation's agenda layouts with ones taken from library
 * entries or, when there are none, from a bundled default agenda resource. The chain runs in a
 * fixed order between a +1 and a -1 Transaction task. It finds the source, picks and validates its
 * agenda layouts, removes the old agenda, pastes each layout into the destination master, renames
 * them and hides their agenda shapes, updates settings, and frees the resource. Steps pass data
 * through the public properties, each reading what an earlier step stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Agenda.Models;
using CalvaTia.Common.Models;
using CalvaTia.Library;
using CalvaTia.Library.Index;
using CalvaTia.Library.Models;
using CalvaTia.PptApi.Extensions;
using Microsoft.Office.Interop.PowerPoint;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Threading;
using static MelmeTor.Threading.Tasks;
using DefaultNames = CalvaTia.Agenda.Models.AgendaConsts;

namespace CalvaTia.Agenda.Tasks
{
  public class TasksAgendaApplyFromLibrary : Base, ITasksFactory
  {
    private PresentationResource presentationResource;
    private IEnumerable<IndexEntry> entries;
    private Presentation source;
    private Presentation destination;
    private AgendaSlideType destinationLayoutType;
    private IEnumerable<CustomLayout> sourceLayouts;
    private IEnumerable<CustomLayout> destinationLayouts;
    private bool useCurrentAgendaSettings;

    [Inject]
    public Library.Library Library { get; set; }

    [Inject]
    public PptApi.PptApi PptApi { get; set; }

    /// <summary>
    /// With no entries and an Undefined type, FindSource falls back to the default resource, every
    /// agenda layout of it is copied, and UpdateTOCAndDividers turns on both TOC and dividers.
    /// </summary>
    public TasksAgendaApplyFromLibrary(Container container, Presentation destination)
      : this(container, Enumerable.Empty<IndexEntry>(), destination, AgendaSlideType.Undefined) {
    }

    public TasksAgendaApplyFromLibrary(Container container, IEnumerable<IndexEntry> entries, Presentation destination, AgendaSlideType destinationLayoutType)
      : base(container) {
      Entries = entries;
      Destination = destination;
      DestinationLayoutType = destinationLayoutType;
      // Both layout lists start empty rather than null, because each paste in TaskCopyLayouts
      // appends to DestinationLayouts.
      SourceLayouts = Enumerable.Empty<CustomLayout>();
      DestinationLayouts = Enumerable.Empty<CustomLayout>();
      Container.ResolveDependencies(this);
    }

    public PresentationResource PresentationResource
    {
      get { return presentationResource; }
      set { presentationResource = value; }
    }

    public IEnumerable<IndexEntry> Entries
    {
      get { return entries; }
      set { entries = value; }
    }

    public Presentation Source
    {
      get { return source; }
      set { source = value; }
    }

    public Presentation Destination
    {
      get { return destination; }
      set { destination = value; }
    }

    public AgendaSlideType DestinationLayoutType
    {
      get { return destinationLayoutType; }
      set { destinationLayoutType = value; }
    }

    public IEnumerable<CustomLayout> SourceLayouts
    {
      get { return sourceLayouts; }
      set { sourceLayouts = value; }
    }

    public IEnumerable<CustomLayout> DestinationLayouts
    {
      get { return destinationLayouts; }
      set { destinationLayouts = value; }
    }

    /// <summary>
    /// When true, UpdateAgendaSettings leaves the destination's agenda settings untouched; it is
    /// false unless set from outside.
    /// </summary>
    public bool UseCurrentAgendaSettings
    {
      get { return useCurrentAgendaSettings; }
      set { useCurrentAgendaSettings = value; }
    }

    public virtual TaskBase CreateTasks()
    {
      // Order matters because each step reads properties written earlier: FindLayouts needs
      // Source, and ModifyDestination needs the layouts pasted by TaskCopyLayouts.
      return new Node(Container,
        new TasksAgenda.Transaction(Container, 1),
        new Invoke(Container, FindSource),
        new Invoke(Container, FindLayouts),
        new Invoke(Container, PreserveTableOfContents),
        new Invoke(Container, DeleteExistingAgenda),
        new TaskCopyLayouts(Container, this),
        new TaskAddDefaultTitles(Container, this),
        new Invoke(Container, ModifyDestination),
        new Invoke(Container, UpdateAgendaSettings),
        new Invoke(Container, FreeResource),
        new TasksAgenda.Transaction(Container, -1)
        );
    }

    public void FindSource()
    {
      if (Entries.Any())
      {
        // Only the first entry picks the presentation; FindLayouts then looks up every entry's
        // SlideIndex in that same Source.
        Source = Library.Parts.RequestPresentation(new PartPath(Entries.First()));
      }
      else
      {
        // Stored in PresentationResource so FreeResource can dispose it at the end; library
        // presentations are never stored there.
        PresentationResource = new PresentationResource(Container, DefaultNames.DEFAULT_AGENDA_RESOURCE);
        Source = PresentationResource.Presentation;
      }
    }

    public void FindLayouts()
    {
      if (Entries.Any())
      {
        // One layout per entry, taken from the slide it points at, with no deduplication, so two
        // entries on slides sharing a layout yield that layout twice.
        SourceLayouts = Entries.Select(x => Source.Slides[x.SlideIndex].CustomLayout).ToArray();
      }
      else
      {
        // ReSharper disable once PossibleMultipleEnumeration
        SourceLayouts = Source.SlideMaster.CustomLayouts.ToEnumerable().Where(x => x.IsAgendaLayout()).ToArray();
      }

      // Stops the chain with InvalidOperationException when no layout was found or any chosen
      // slide uses a non-agenda layout.
      ThrowUtils.ThrowIfFalse<InvalidOperationException>(
        SourceLayouts.Any() && SourceLayouts.All(x => x.IsAgendaLayout()),
        T._("Invalid source for agenda")
      );
    }

    // ReSharper disable once UnusedMember.Global
    public void PreserveTableOfContents()
    {
      AgendaSettings settings = AgendaSettings.Create(Container, Destination);

      // Only when applying dividers while the destination's settings have TOC on: if the master
      // has no TOC layout, its first Divider layout is renamed to the TOC name. This runs before
      // DeleteExistingAgenda, which is called with the same Divider type.
      if (DestinationLayoutType == AgendaSlideType.Divider && settings.TOC.Value)
      {
        // ReSharper disable once PossibleMultipleEnumeration
        IEnumerable<CustomLayout> layouts = Destination.SlideMaster.CustomLayouts.ToEnumerable();
        CustomLayout toc = layouts.FirstOrDefault(x => x.IsAgendaLayout(AgendaSlideType.Divider));

        if (layouts.None(x => x.IsAgendaLayout(AgendaSlideType.TOC)) && toc.IsNotNull())
        {
          toc.Name = AgendaSlideType.TOC.ToLayoutName();
        }
      }
    }

    // ReSharper disable once UnusedMember.Global
    public void DeleteExistingAgenda()
    {
      // Removes only agenda items of DestinationLayoutType, and runs before TaskCopyLayouts, so
      // the fresh copies are not among them.
      Destination.DeleteAgendaSlides(DestinationLayoutType);
      Destination.DeleteAgendaLayouts(DestinationLayoutType);
    }

    public void ModifyDestination()
    {
      // For TOC or another single type, the first pasted layout takes that type's layout name;
      // Undefined and Divider keep their pasted names.
      if (DestinationLayoutType != AgendaSlideType.Undefined && DestinationLayoutType != AgendaSlideType.Divider)
      {
        // ReSharper disable once PossibleMultipleEnumeration
        DestinationLayouts.First().Name = DestinationLayoutType.ToLayoutName();
      }

      int dividerCount = 1;

      // ReSharper disable once PossibleMultipleEnumeration
      foreach (CustomLayout layout in DestinationLayouts)
      {
        // Layouts still named with the deprecated prefix get numbered Divider names in list order,
        // for example '<Divider name> 1' then '<Divider name> 2'; other names don't advance the
        // counter.
        if (layout.Name.StartsWithSafe(DefaultNames.LAYOUT_NAME_AGENDA_DEPRECATED))
        {
          layout.Name = String.Format("{0} {1}", AgendaSlideType.Divider.ToLayoutName(), dividerCount++);
        }

        layout.Shapes.SetVisibilityOfAgendaShapes(false);
      }
    }

    // ReSharper disable once UnusedMember.Global
    public void UpdateAgendaSettings()
    {
      if (!UseCurrentAgendaSettings)
      {
        AgendaSettings settings = AgendaSettings.Create(Container, Destination);

        UpdateColumns(settings);
        UpdateTOCAndDividers(settings);
        settings.Apply(Destination);
      }
    }

    public void UpdateColumns(AgendaSettings settings)
    {
      // With more than one TOC layout in the source, all columns are switched off and only those
      // found on the first pasted layout are enabled; otherwise the source's own agenda settings
      // are copied.
      if (Source.AgendaLayouts(AgendaSlideType.TOC).Count() > 1)
      {
        settings.DisableAllColumns();
        settings.EnableColumns(Fields.CreateFromLayout(Container, DestinationLayouts.First()));
      }
      else
      {
        settings.CopyColumns(AgendaSettings.Create(Container, Source));
      }
    }

    public void UpdateTOCAndDividers(AgendaSettings settings)
    {
      // Only switches features on, never off: TOC enables the TOC, Divider enables dividers, and
      // any other type enables both.
      switch (DestinationLayoutType)
      {
        case AgendaSlideType.TOC:
          settings.TOC.Value = true;
          break;
        case AgendaSlideType.Divider:
          settings.Dividers.Value = true;
          break;
        default:
          settings.Dividers.Value = true;
          settings.TOC.Value = true;
          break;
      }
    }

    public void FreeResource()
    {
      if (PresentationResource.IsNotNull())
      {
        PresentationResource.Dispose();
      }
    }

    public class TaskAddDefaultTitles : Invoke
    {
      public TaskAddDefaultTitles(Container container, TasksAgendaApplyFromLibrary parentTask)
        : base(container, task => ((TaskAddDefaultTitles)task).Process(parentTask)) {
      }

      public bool Process(TasksAgendaApplyFromLibrary parentTask)
      {
        IEnumerable<CustomLayout> layouts = parentTask.Destination.SlideMaster.CustomLayouts.ToEnumerable()
          .Where(x => x.IsAgendaLayout(AgendaSlideType.TOC) && !x.Shapes.HasTitle.ToBool());

        return true;
      }
    }

    public class TaskCopyLayouts : Node
    {
      public TaskCopyLayouts(Container container, TasksAgendaApplyFromLibrary parentTask)
        : base(container) {
        ParentTask = parentTask;
      }

      private Node GetCopyTask(CustomLayout layout) {
        // Each source layout gets its own copy-then-paste child; the pair is wrapped in Retry and
        // the paste has a Retry of its own.
        return new Retry(Container, new Invoke(Container, layout.Copy), new Retry(Container, GetNodeExecutePaste));
      }

      public override bool Process()
      {
        // Children are built on the first Process call only, so a repeated call reuses them
        // instead of adding duplicates; SourceLayouts must already be filled by FindLayouts.
        if (Children.None())
        {
          AddNodeRange(ParentTask.SourceLayouts.Select<CustomLayout, Node>(GetCopyTask));
        }

        return base.Process();
      }

      public TasksAgendaApplyFromLibrary ParentTask { get; set; }

      private void GetNodeExecutePaste()
      {
        // Appends the layout returned by Paste and snapshots it with ToArray, so the list grows by
        // one per completed paste.
        ParentTask.DestinationLayouts = ParentTask.DestinationLayouts.Append(ParentTask.Destination.SlideMaster.CustomLayouts.Paste()).ToArray();
      }
    }
  }
}
