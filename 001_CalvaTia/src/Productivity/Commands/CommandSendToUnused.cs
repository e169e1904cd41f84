/*
 * Moves the selected slides into a section for slides outside the agenda, appending that section
 * after the last one when no section carries its localized title. ExecuteCore opens an undo entry,
 * makes sure at least one section exists, finds or creates the target section, works out which
 * slide to show next, then moves the slides and navigates there. The next slide must be computed
 * before the move, because moving renumbers SlideIndex.
 */
using Microsoft.Office.Interop.PowerPoint;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Agenda.Models;
using CalvaTia.PptApi;
using CalvaTia.PptApi.Extensions;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.Productivity.Commands
{
	public partial class CommandSendToUnused : CommandCustomBase
	{
		[Inject]
		public PptApi.PptApi PptApi { get; set; }

		[Inject]
		public WindowManagement.WindowManagement WindowManagement { get; set; }

		protected override void ExecuteCore(object value)
		{
			PptApi.StartUndo(Title.ToString());

			var slides = PptApi.SelectedSlides();
			var presentation = WindowManagement.ActiveWindowContext.Presentation;
			var properties = presentation.SectionProperties;

			CreateDefaultSection(properties);
			int unusedSlidesSectionIndex = CreateUnusedSlidesSection(properties);

			int nextSlideIndex = NextSlideIndex(slides, unusedSlidesSectionIndex);

			MoveSlides(slides, unusedSlidesSectionIndex);
			GoToSlide(nextSlideIndex);
		}

		public virtual int CreateDefaultSection(SectionProperties properties)
		{
			// With any section present nothing is added; index 1 is returned either way, as this
			// constant or from AddSection.
			const int DefaultSectionIndex = 1;
			if (properties.Count != 0)
				return DefaultSectionIndex;

			string defaultSectionTitle = new LocalizedText($"{LocalizationKeys.NoAgendaSection} {LocalizationKeys.SlideSection}").ToString();
			return properties.AddSection(DefaultSectionIndex, defaultSectionTitle);
		}

		public virtual int CreateUnusedSlidesSection(SectionProperties properties)
		{
			string nonAgendaSlideSectionTitle = new LocalizedText($"{LocalizationKeys.NonAgendaSlideSection} {LocalizationKeys.SlideSection}").ToString();
			// The lookup matches the exact localized name, so a renamed section is not found and a
			// new one is appended.
			Section unusedSection = new Sections(properties, true).FirstOrDefault(section => section.Name == nonAgendaSlideSectionTitle);

			if (unusedSection.IsNotNull())
				return unusedSection.PptIndex;
			
			return properties.AddSection(properties.Count + 1, nonAgendaSlideSectionTitle);
		}

		/// <summary>
		/// Determines which slide to show after the selected slides have been moved
		/// </summary>
		public virtual int NextSlideIndex(IEnumerable<Slide> slides, int unusedSlidesSectionIndex)
		{
			int startSlideIndex = slides.Min(a => a.SlideIndex);
			// Example: with slides 4 and 5 of 10 selected and slide 6 outside the target section,
			// 4 is returned, where slide 6 lands after the move; if slide 6 is missing or already
			// in that section, 3 is returned. A selection starting at slide 1 returns 1.
			if (startSlideIndex != 1)
			{
				int endSlideIndex = slides.Max(a => a.SlideIndex) + 1;
				// Defines if on the following slide already is a non-agenda-slide
				var nextSlide = PptApi.Application.ActivePresentation.Slides.ToEnumerable()
					.FirstOrDefault(slide => slide.SlideIndex == endSlideIndex);
				if (nextSlide.IsNull() || nextSlide.sectionIndex == unusedSlidesSectionIndex)
					startSlideIndex--;
			}
			return startSlideIndex;
		}

		public virtual void MoveSlides(IEnumerable<Slide> slides, int sectionIndex)
		{
			// Going in descending order while moving each slide to the section start leaves the
			// moved slides in their original relative order; slides already in the section stay
			// put.
			foreach (Slide slide in slides.OrderByDescending(s => s.SlideIndex).ToList())
				if (slide.sectionIndex != sectionIndex)
					slide.MoveToSectionStart(sectionIndex);
		}

		public virtual void GoToSlide(int index)
		{
			PptApi.Application.ActiveWindow.View.GotoSlide(index);
		}
	}
}
