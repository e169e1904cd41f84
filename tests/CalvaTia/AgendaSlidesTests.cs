using System;
using System.Linq;
using System.Threading;
using MelmeTor.Threading;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Xunit;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace Tests.CalvaTia
{
    /// <summary>The agenda's update pressed on the ribbon, on a deck of sections in the start's own presentation.</summary>
    public class AgendaSlidesTests : IClassFixture<AddinStart>
    {
        readonly AddinStart start;

        public AgendaSlidesTests(AddinStart start) { this.start = start; }

        [Fact]
        public void TheUpdateMakesTheContentsAndADividerForEachLaterSectionEachListingTheSectionsLinkedToTheirFirstSlides()
        {
            Presentation deck = start.Presentation;
            foreach (string title in new[] { "Intro 1", "Intro 2", "Results 1", "Results 2", "Outlook 1", "Outlook 2" })
                deck.Slides.AddSlide(deck.Slides.Count + 1, deck.SlideMaster.CustomLayouts[2]).Shapes[1].TextFrame.TextRange.Text = title;
            deck.SectionProperties.AddBeforeSlide(1, "Intro");
            deck.SectionProperties.AddBeforeSlide(3, "Results");
            deck.SectionProperties.AddBeforeSlide(5, "Outlook");
            start.Addin.OnAction(new HostRibbonControl("CommandAgendaUpdate"));
            // Read on the add-in's screen thread, between the update's steps.
            IDispatcher ui = start.Addin.Container.ComponentByType<WorkerThreadPool>().UiThread;
            Func<Slide, string[]> rows = slide => slide.Shapes.Cast<Shape>().Where(s => s.Name.StartsWith("agenda_s_"))
                .Select(s => s.Name + " " + s.TextFrame.TextRange.Text + " " + s.ActionSettings[PpMouseActivation.ppMouseClick].Hyperlink.SubAddress).ToArray();
            bool done = false;
            for (int i = 0; i < 200 && !done; i++, Thread.Sleep(50))
                ui.Invoke(() => done = deck.Slides.Count == 9 && rows(deck.Slides[7]).Length == 3, "test");

            Assert.Equal(new[] { "", "", "agenda", "evvotix_divider", "", "", "evvotix_divider", "", "" },
                deck.Slides.Cast<Slide>().Select(s => s.CustomLayout.Name.StartsWith("Title") ? "" : s.CustomLayout.Name));
            string[] links = Enumerable.Range(1, 3).Select(i => deck.Slides[deck.SectionProperties.FirstSlide(i)]).Select(s => s.SlideID + "," + s.SlideIndex + ",-").ToArray();
            Func<int, string[]> listing = current => new[] { "Intro", "Results", "Outlook" }.Select((name, i) => (i == current ? "agenda_s_2 " : "agenda_s_1 ") + name + " " + links[i]).ToArray();
            Assert.Equal(listing(-1), rows(deck.Slides[3]));    // the contents, at the end of the first section
            Assert.Equal(listing(1), rows(deck.Slides[4]));     // opening Results
            Assert.Equal(listing(2), rows(deck.Slides[7]));     // opening Outlook
        }
    }
}
