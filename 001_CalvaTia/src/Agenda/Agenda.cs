/*
 * Agenda feature component that connects PowerPoint events to the agenda commands. Init runs base
 * setup, registers CommandAgendaUpdate with the command limitations, builds the commands and then
 * subscribes to new-slide and selection events. Exit unsubscribes before base teardown.
 * TransactionCounter is shared state that commands read and reset: while it is zero, a newly added
 * slide with an agenda layout name is moved to another layout. Selection changes refresh the
 * show-layout command and make the rename-groups command visible only when an agenda slide is in
 * view.
 */
using System;
using System.Collections.Generic;
using CalvaTia.Agenda.Commands;
using CalvaTia.Limitations;
using MelmeTor;
using MelmeTor.Model;
using CalvaTia.Agenda.Models;
using CalvaTia.PptApi;
using CalvaTia.Agenda.Events;
using Microsoft.Office.Interop.PowerPoint;
using MelmeTor.Model.Commands;
using MelmeTor.Os;
using CalvaTia.PptApi.Events;

namespace CalvaTia.Agenda {
  /// <summary>
  /// The Agenda component.
  /// </summary>
  public partial class Agenda : Component {
    /// <summary>
    /// TransactionCounter starts as a document object bound to the container, and the new-slide
    /// handler treats a value of zero as meaning no agenda transaction is running.
    /// </summary>
    public Agenda(Container container) : base(container) {
      this.TransactionCounter = new DocObj<int>(container);
      this.DefaultAgendaFile = AgendaConsts.DEFAULT_AGENDA_LIBRARY;
    }

    #region Override Methods
    public override void Init() {
      base.Init();
      this.PrepareLimitations();
      this.InitCommands();
      this.InitHandlers();
    }

    public override void Exit() {
      this.ExitHandlers();
      base.Exit();
    }

    /// <summary>
    /// Because this is an iterator, the cast runs when the sequence is enumerated. A parent that is
    /// not a WindowContext throws InvalidCastException at that point, not at the call.
    /// </summary>
    public override IEnumerable<Component> CreateDocumentComponent(Container parent) {
      yield return new AgendaDocument(parent, (WindowManagement.Models.WindowContext)parent);
    }
    #endregion

    #region Additional Methods
    public void PrepareLimitations() {
      if (Utils.IsNotNull(this.Limitations)) {
        this.Limitations.CommandLimitations.AddTypes(new[] { typeof(CommandAgendaUpdate) });
      }
    }

    public override void InitCommands() {
      base.InitCommands();

      this.CommandAgendaShowLayout = this.Container.Factory.Create<CommandAgendaShowLayout>(this.Container);
      this.CommandAgendaRenameGroups = this.Container.Factory.Create<CommandAgendaRenameGroups>(this.Container);

      this.Commands.Add(this.CommandAgendaShowLayout);
      this.Commands.Add(this.CommandAgendaRenameGroups);
      this.Commands.Add(this.Container.Factory.Create<CommandAgendaUpdate>(this.Container));
      // Only the show-layout and rename-groups commands are kept in properties, because the
      // selection handler calls them directly; the others are reachable only through Commands.
      this.Commands.Add(this.Container.Factory.Create<CommandToggleAgenda>(this.Container, new Hotkey(Modifiers.Control | Modifiers.Shift, Keys.F7)));
      this.Commands.Add(this.Container.Factory.Create<CommandAgendaShowEditSection>(this.Container));
    }

    public void InitHandlers() {
      this.PptApi.PresentationNewSlide += OnApplicationPresentationNewSlide;
      this.PptApi.SlideSelectionChanged += OnSlideSelectionChanged;
    }

    public void ExitHandlers() {
      this.PptApi.SlideSelectionChanged -= OnSlideSelectionChanged;
      this.PptApi.PresentationNewSlide -= OnApplicationPresentationNewSlide;
    }

    public void OnApplicationPresentationNewSlide(object sender, EventPresentationNewSlide e) {
      Slide slide = e.Slide;

      if (Models.Extensions.IsAgendaLayoutName(slide.CustomLayout.Name) && TransactionCounter.Value == 0) {
        // PowerPoint layout collections are 1-based, so index 2 is the second layout and the count
        // check keeps it in range. A master with one layout leaves the slide unchanged.
        if (slide.Master.CustomLayouts.Count > 1) {
          slide.CustomLayout = slide.Master.CustomLayouts[2];
        }
      }
    }

    public void OnSlideSelectionChanged(object sender, EventSlideSelectionChanged e) {
      this.CommandAgendaShowLayout.OnSlideSelectionChanged();
      this.CommandAgendaRenameGroups.OnSlideSelectionChanged(this.IsAgendaLayoutSelected());
    }

    public bool IsAgendaLayoutSelected() {
      object view;
      bool result;
      try {
        view = PptApi.SelectedView(false);
        // Any failure while reading the view is reported as false rather than thrown, including a
        // view without a Slide member on the dynamic access.
        result = Utils.IsNotNull(view) && Models.Extensions.IsAgendaSlide(Utils.ToDynamic(view).Slide);
      } catch {
        result = false;
      }
      return result;
    }
    #endregion

    #region Properties
    public DocObj<int> TransactionCounter { get; set; }
    public string DefaultAgendaFile { get; set; }
    #endregion

    #region Events.
    public event EventHandler<AgendaUpdateEventArgs> UpdateAgendaPlaceholders;
    public void NotifyUpdateAgenda(AgendaUpdateEventArgs agendaUpdateEventArgs) {
      if (Utils.IsNotNull(this.UpdateAgendaPlaceholders)) {
        this.UpdateAgendaPlaceholders(this, agendaUpdateEventArgs);
      }
    }

    public IEnumerable<Delegate> UpdateAgendaPlaceholdersListeners {
      get {
        // With no subscribers this returns null, not an empty sequence.
        return Utils.IsNotNull(this.UpdateAgendaPlaceholders) ? this.UpdateAgendaPlaceholders.GetInvocationList() : null;
      }
    }
    #endregion

    #region Commands
    public CommandAgendaShowLayout CommandAgendaShowLayout { get; set; }
    public CommandAgendaRenameGroups CommandAgendaRenameGroups { get; set; }
    #endregion

    [Inject]
    public Limitations.Limitations Limitations { get; set; }

    [Inject]
    public PptApi.PptApi PptApi { get; set; }
  }
}
