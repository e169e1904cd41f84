/*
 * Holds the agenda pane's state for one window: the agenda settings read from the presentation and
 * the agenda section being edited. Navigating to the document rebuilds both. Each slide selection
 * change then points the section at the one holding the selected slide. This happens only while
 * the document is navigated, slide view is active and the window's presentation is the active one.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using CalvaTia.Agenda.Commands;
using CalvaTia.PptApi;
using CalvaTia.PptApi.Events;
using CalvaTia.PptApi.Extensions;
using CalvaTia.Support.Commands;
using CalvaTia.WindowManagement.Models;
using MelmeTor.Model;
using Microsoft.Office.Interop.PowerPoint;
using Container = MelmeTor.Model.Container;

namespace CalvaTia.Agenda.Models
{
	public class AgendaDocument : ComponentDocument
	{
		private DocObj<AgendaSettings> _agendaSettings;
		private DocObj<AgendaSection>  _agendaSection;


		private PptApi.PptApi pptApi;


		/// <summary>
		/// Leaves AgendaSettings and AgendaSection null; only the other constructor creates their
		/// holders.
		/// </summary>
		public AgendaDocument() : base( null, null ) { }

		public AgendaDocument( Container container, WindowContext context ) : base( container, context )
		{
			AgendaSettings = new DocObj<AgendaSettings>( container );
			AgendaSection  = new DocObj<AgendaSection>( container );
		}

		public override void Init()
		{
			base.Init();
			InitHandlers();
			InitCommands();
		}

		public override void Exit()
		{
			// Unsubscribes before base.Exit, mirroring Init, which subscribes after base.Init.
			ExitHandlers();
			base.Exit();
		}


		public void InitHandlers()
		{
			// PptApi is set through the Inject attribute, not by the constructor, so it must be
			// present before Init runs.
			PptApi.SlideSelectionChanged += OnSlideSelectionChanged;
		}

		public void ExitHandlers()
		{
			PptApi.SlideSelectionChanged -= OnSlideSelectionChanged;
		}

		public override void InitCommands()
		{
			base.InitCommands();
			Commands.Add( Container.Factory.Create<CommandAgendaEditAndAddSection>( Container ) );
			Commands.Add( Container.Factory.Create<CommandAgendaEditSection>( Container ) );
			Commands.Add( Container.Factory.Create<CommandAgendaGoToStart>( Container ) );
			Commands.Add( Container.Factory.Create<CommandShowManual>( Container, this ) );
		}

		// in case user has moved slides changing the current slides section we need to update our section reference
		public void OnSlideSelectionChanged( object sender, EventSlideSelectionChanged e )
		{
			UpdateCurrentSlideSection();
		}

		protected override void OnNavigatedTo()
		{
			base.OnNavigatedTo();
			Update();
		}

		public virtual void Update()
		{
			AgendaSettings.Value = Models.AgendaSettings.Create( Container, WindowContext.Presentation );
			// Built after the settings, since the section is created from the fresh settings
			// value.
			AgendaSection.Value  = new AgendaSection( Container, AgendaSettings.Value );
			UpdateCurrentSlideSection();
		}

		public virtual void UpdateCurrentSlideSection()
		{
			Presentation activePresentation = PptApi.Application.ActivePresentation;
			// Selection events while another presentation is active are ignored here.
			if ( IsNavigated.Value && PptApi.Application.IsSlideView() && activePresentation == WindowContext.Presentation )
			{
				UpdateCurrentSection( WindowContext.Window.SelectedSlideSectionIndex() );
			}
		}

		public virtual void UpdateCurrentSection( int index )
		{
			Presentation presentation   = WindowContext.Presentation;
			var          sections       = new Sections( presentation.SectionProperties, presentation.HasAgendaSlides() );
			if ( sections.IsValidSectionIndex( index ) )
			{
				// The index is 1-based while Sections is indexed from 0, so index 3 takes
				// sections[2]. An invalid index leaves the current section unchanged.
				Section section = sections[ index - 1 ];
				UpdateSection( section );
			}
		}

		public virtual void UpdateSection( Section section )
		{
			AgendaSection.Value.IsValid.Value                          = true;
			AgendaSection.Value.PptSectionIndex                        = section.PptIndex;
			// Agenda starts and sections with subsections get no editable duration.
			AgendaSection.Value.IsDurationEditable.Value               = !section.SectionName.IsStartingNewAgenda && !section.HasSubSections;
			AgendaSection.Value.FromSectionName( section.SectionName );
		}


		public DocObj<AgendaSettings> AgendaSettings
		{
			get
			{
				return _agendaSettings;
			}

			set
			{
				_agendaSettings = value;
			}
		}

		public DocObj<AgendaSection> AgendaSection
		{
			get
			{
				return _agendaSection;
			}

			set
			{
				_agendaSection = value;
			}
		}

		[Inject]
		public PptApi.PptApi PptApi
		{
			get
			{
				return pptApi;
			}

			set
			{
				pptApi = value;
			}
		}
	}
}
