/*
 * Builds the slide filter that limits the inherited check run to chosen slides. It reads the
 * window's selection: a slide selection yields the numbers of every selected slide, otherwise the
 * slide shown in the window is used, but only in the listed view types. Any interop failure is
 * logged and leaves the list empty. An empty list yields null, the same result the base class
 * returns by default.
 */
using System;
using System.Linq;
using CalvaTia.Common.Models;
using CalvaTia.WindowManagement.Models;
using MelmeTor.Logging;
using MelmeTor.Extensions;
using MelmeTor.Patterns.Filtering;
using MelmeTor.Model;
using SlideNumberFilter = CalvaTia.Common.Models.SlideNumberFilter;

namespace CalvaTia.Proofing.Commands
{
	public class CommandCheckSelectedSlides : CommandCheckAllSlides
	{
		public CommandCheckSelectedSlides(WindowContext context) : base(context, new IconId("Cmd_CheckSelectedSlides"))
		{
		}


		protected override ISequenceFilter<Microsoft.Office.Interop.PowerPoint.Slide> CreateSlideFilter()
		{
		
			// Starts empty, so a failed or unmatched read still reaches the Any() test below.
			var slideNumbers = Enumerable.Empty<int>();
			try
			{
				var selection = Context.Window.Selection;
				if (selection.Type == Microsoft.Office.Interop.PowerPoint.PpSelectionType.ppSelectionSlides)
				{
					// ToArray reads the numbers inside the try, so COM errors during enumeration
					// are caught here and not later inside the filter.
					slideNumbers = selection.SlideRange.Cast<Microsoft.Office.Interop.PowerPoint.Slide>().Select(item => item.SlideNumber).ToArray();
				}
				else
				{
					// Без выделенных слайдов берётся текущий слайд окна, но только в обычных режимах просмотра.
					Microsoft.Office.Interop.PowerPoint.PpViewType viewType = Context.Window.ViewType;
					if (viewType == Microsoft.Office.Interop.PowerPoint.PpViewType.ppViewNormal ||
						viewType == Microsoft.Office.Interop.PowerPoint.PpViewType.ppViewNotesPage ||
						viewType == Microsoft.Office.Interop.PowerPoint.PpViewType.ppViewOutline ||
						viewType == Microsoft.Office.Interop.PowerPoint.PpViewType.ppViewSlide ||
						viewType == Microsoft.Office.Interop.PowerPoint.PpViewType.ppViewSlideSorter ||
						viewType == Microsoft.Office.Interop.PowerPoint.PpViewType.ppViewThumbnails)
					{
						// The current view's slide becomes a one-element sequence; for example,
						// slide 7 shown in normal view gives a filter of {7}.
						slideNumbers = (Context.Window.View.Slide as Microsoft.Office.Interop.PowerPoint.Slide).SlideNumber.ToScalarArray();
					}
				}
			}
			catch (Exception ex)
			{
				Logger.LogException(ex);
			}
			return slideNumbers.Any()
				? new SlideNumberFilter(slideNumbers)
				: null;
		}
	}
}
