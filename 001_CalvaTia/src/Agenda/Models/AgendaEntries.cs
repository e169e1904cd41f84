/*
 * Turns a presentation's sections into a flat, numbered agenda list, with time slot and duration
 * text for each entry. Main sections count 1, 2, 3 and subsections 1.1, 1.2 beneath them, while a
 * section starting a new agenda gets an entry without using up a number. Main time runs from the
 * first section's start and advances by each main section's duration. Subsection time restarts at
 * its parent's start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelmeTor.Extensions;
using DateTime = System.DateTime;

namespace CalvaTia.Agenda.Models
{
	public class AgendaEntries : List<AgendaEntry>
	{
		private int      _sectionNumber;
		private int      _subsectionNumber;
		private DateTime _mainTimeSlot;
		private DateTime _subTimeSlot;

		public AgendaEntries()
		{
		}

		public AgendaEntries( Sections sections )
		{
			// An empty Sections makes First throw, so at least one section is required.
			MainTimeSlot = sections.First().SectionName.StartOrDefault();
			SubTimeSlot  = MainTimeSlot;
			foreach ( var section in sections )
			{
				// Order matters: numbers are set, then rolled back for agenda starts, then the
				// entry is added, and then time advances.
				SetSectionNumber( section );
				SetSubsectionNumber( section );
				ResetSectionNumberForNonAgenda( section );
				SetSectionNumber( sections, section );
				// Subsection durations never move MainTimeSlot. Example, all 30 minutes from 9:00,
				// sections S (agenda start), A, A1, A2 (subsections), B: S is 0.0 at 9:00, A 1.0
				// at 9:30, A1 1.1 at 9:30, A2 1.2 at 10:00, B 2.0 at 10:00.
				SetTimeSlot( section );
			}
		}

		private void SetSectionNumber( Section section )
		{
			if ( section.SectionName.IsStartingNewAgenda )
			{
				SubsectionNumber = 0;
				// The number is raised here and taken back before the entry is added, so an agenda
				// start neither uses up a section number nor shares the next section's.
				SectionNumber    = SectionNumber + 1;
			}
			else if ( section.SectionName.IsSubsection )
			{
				// A subsection keeps the current section number and only counts up its own.
				SubsectionNumber = SubsectionNumber + 1;
			}
			else
			{
				SubsectionNumber = 0;
				SectionNumber    = SectionNumber + 1;
			}
		}

		private void SetSubsectionNumber( Section section )
		{
			// For main sections only: subsection time restarts at the parent's start, before
			// MainTimeSlot moves past it.
			if ( !section.SectionName.IsStartingNewAgenda && !section.SectionName.IsSubsection )
				SubTimeSlot = MainTimeSlot;
		}

		private void SetSectionNumber( Sections sections, Section section )
		{
			bool hasSlides = section.SlidesCount > 0;
			// A section with no slides but with subsections jumps to the next section's first
			// slide; the last section, with no next one, keeps its own.
			int firstSlideIndex = hasSlides || !section.HasSubSections || !sections.IsValidSectionIndex( section.Index + 1 ) ? section.FirstSlide : sections[section.Index].FirstSlide;
			// Subsections are placed on the subsection clock and every other section on the main
			// clock.
			DateTime timeSlot = section.SectionName.IsSubsection ? SubTimeSlot : MainTimeSlot;
			var duration = section.SectionName.DurationOrDefault();
			// AgendaName is copied from the previous entry unless this section starts a new agenda
			// or is the first entry.
			Add( new AgendaEntry
			     {
				     Name                 = section.SectionName.Name,
				     Responsible          = section.SectionName.Responsible,
				     TimeSlot             = SectionName.TimeSlotToString( timeSlot, duration ),
				     Duration             = SectionName.DurationToString( duration ),
				     SectionNumber        = SectionNumber,
				     SubsectionNumber     = SubsectionNumber,
				     HasSlides            = hasSlides,
				     HasSubEntries        = section.HasSubSections,
				     PptSlideIndex        = firstSlideIndex,
				     PptSectionIndex      = section.PptIndex,
				     IsStartingNewAgenda  = section.SectionName.IsStartingNewAgenda,
				     IsFirstSection       = section.SectionName.IsFirstSection,
				     Section              = section,
				     AgendaName           = section.SectionName.IsStartingNewAgenda || Count == 0 ? section.SectionName.Name : this[Count - 1].AgendaName
			     } );
		}

		private void ResetSectionNumberForNonAgenda( Section section )
		{
			if ( section.SectionName.IsStartingNewAgenda )
			{
				SectionNumber = SectionNumber - 1;
			}
		}

		private void SetTimeSlot( Section section )
		{
			var duration = section.SectionName.DurationOrDefault();
			if ( section.SectionName.IsSubsection )
			{
				SubTimeSlot = SubTimeSlot.Add( duration );
			}
			else
			{
				MainTimeSlot = MainTimeSlot.Add( duration );
			}
		}


		private int SectionNumber
		{
			get
			{
				return _sectionNumber;
			}

			set
			{
				_sectionNumber = value;
			}
		}

		private int SubsectionNumber
		{
			get
			{
				return _subsectionNumber;
			}

			set
			{
				_subsectionNumber = value;
			}
		}

		private DateTime MainTimeSlot
		{
			get
			{
				return _mainTimeSlot;
			}

			set
			{
				_mainTimeSlot = value;
			}
		}

		private DateTime SubTimeSlot
		{
			get
			{
				return _subTimeSlot;
			}

			set
			{
				_subTimeSlot = value;
			}
		}
	}
}
