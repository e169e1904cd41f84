/*
 * Tests of the add-in's agenda update, pressed as the ribbon's CommandAgendaUpdate, on the
 * presentation of a shared AddinStart fixture. Because every test of the class uses that one
 * presentation, each test first rebuilds the deck through UpdatedSectionsDeck. It runs the update
 * and blocks until the asynchronous work on the UI thread has produced the expected slides.
 * Assertions compare agenda rows as flattened by Rows: shape name, text and click hyperlink
 * target.
 */
using System;
using System.Linq;
using global::CalvaTia.Agenda.Commands;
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

        /// <summary>
        /// Only shapes named with the agenda_s_ prefix count as rows, in the slide's shape order.
        /// Each row is its name, its text and the SubAddress of its click hyperlink, joined by
        /// single spaces, so a row without a link target ends in a space.
        /// </summary>
        static string[] Rows(Slide slide)
        {
            return slide.Shapes.Cast<Shape>().Where(s => s.Name.StartsWith("agenda_s_"))
                .Select(s => s.Name + " " + s.TextFrame.TextRange.Text + " " + s.ActionSettings[PpMouseActivation.ppMouseClick].Hyperlink.SubAddress).ToArray();
        }

        /// <summary>Sections 'Intro', 'Results' and 'Outlook' of two slides each, in place of what the deck held, and the update pressed.</summary>
        Presentation UpdatedSectionsDeck()
        {
            // SectionProperties.Delete with true removes each section together with its slides,
            // and the slide loop then removes any slides that lay outside a section, so the deck
            // starts empty whatever an earlier test left.
            Presentation deck = start.Presentation;
            while (deck.SectionProperties.Count > 0) deck.SectionProperties.Delete(1, true);
            while (deck.Slides.Count > 0) deck.Slides[1].Delete();
            // Each slide uses the master's second custom layout, and its first shape takes the
            // title text.
            foreach (string title in new[] { "Intro 1", "Intro 2", "Results 1", "Results 2", "Outlook 1", "Outlook 2" })
                deck.Slides.AddSlide(deck.Slides.Count + 1, deck.SlideMaster.CustomLayouts[2]).Shapes[1].TextFrame.TextRange.Text = title;
            // Sections start at slides 1, 3 and 5, so each of the three sections holds two slides.
            deck.SectionProperties.AddBeforeSlide(1, "Intro");
            deck.SectionProperties.AddBeforeSlide(3, "Results");
            deck.SectionProperties.AddBeforeSlide(5, "Outlook");
            start.Addin.OnAction(new HostRibbonControl("CommandAgendaUpdate"));
            // Nine slides are the six titled ones plus the contents and the two dividers, and
            // slide 7, the Outlook divider, must already list all three sections.
            start.WaitOnUiThread(() => deck.Slides.Count == 9 && Rows(deck.Slides[7]).Length == 3);
            return deck;
        }

        [Fact]
        public void TheUpdateMakesTheContentsAndADividerForEachLaterSectionEachListingTheSectionsLinkedToTheirFirstSlides()
        {
            Presentation deck = UpdatedSectionsDeck();

            // Layouts whose name starts with Title are blanked, so only the inserted slides show:
            // the contents at slide 3 closes the first section, and dividers at 4 and 7 open
            // Results and Outlook.
            Assert.Equal(new[] { "", "", "agenda", "evvotix_divider", "", "", "evvotix_divider", "", "" },
                deck.Slides.Cast<Slide>().Select(s => s.CustomLayout.Name.StartsWith("Title") ? "" : s.CustomLayout.Name));
            // The expected targets are SlideID, SlideIndex and a dash for each section's first
            // slide, which for Results and Outlook is now their divider, for example index 4 for
            // Results.
            string[] links = Enumerable.Range(1, 3).Select(i => deck.Slides[deck.SectionProperties.FirstSlide(i)]).Select(s => s.SlideID + "," + s.SlideIndex + ",-").ToArray();
            // The section at index current is written with agenda_s_2 and the others with
            // agenda_s_1, so listing(1) marks Results; -1 marks no row, as on the contents slide.
            Func<int, string[]> listing = current => new[] { "Intro", "Results", "Outlook" }.Select((name, i) => (i == current ? "agenda_s_2 " : "agenda_s_1 ") + name + " " + links[i]).ToArray();
            Assert.Equal(listing(-1), Rows(deck.Slides[3]));    // the contents, at the end of the first section
            Assert.Equal(listing(1), Rows(deck.Slides[4]));     // opening Results
            Assert.Equal(listing(2), Rows(deck.Slides[7]));     // opening Outlook
        }

        [Fact]
        public void EachRowOfTheContentsIsAHyperlinkToItsSection()
        {
            Presentation deck = UpdatedSectionsDeck();

            Assert.All(deck.Slides[3].Shapes.Cast<Shape>().Where(s => s.Name.StartsWith("agenda_s_")),
                s => Assert.Equal(PpActionType.ppActionHyperlink, s.ActionSettings[PpMouseActivation.ppMouseClick].Action));
        }

        [Fact]
        public void TheUpdateGivesANumberedSectionTheSumOfItsSubsectionsDurations()
        {
            Presentation deck = UpdatedSectionsDeck();
            // Section 2 becomes 2 Results, and subsections 2.1 and 2.2 are opened at slides 5 and
            // 6, Results 1 and Results 2 after the divider at 4.
            deck.SectionProperties.Rename(2, "2 Results");
            deck.SectionProperties.AddBeforeSlide(5, "2.1 Costs | 10 min");
            deck.SectionProperties.AddBeforeSlide(6, "2.2 Sales | 15 min");
            start.Addin.OnAction(new HostRibbonControl("CommandAgendaUpdate"));
            // The second update must leave one slide more and five contents rows: Intro, 2
            // Results, its two subsections and Outlook.
            start.WaitOnUiThread(() => deck.Slides.Count == 10 && Rows(deck.Slides[3]).Length == 5);

            // The subsection durations 10 and 15 add up to 25 and are appended to the parent name
            // as | 25min, written without the space the subsections use.
            Assert.Equal("2 Results | 25min", deck.SectionProperties.Name(2));
        }

        [Fact]
        public void ASectionAddedAfterTheLastIsListedOnEveryAgendaSlideAndGetsItsDividerOnceItHasSlides()
        {
            Presentation deck = UpdatedSectionsDeck();
            // The agenda toggle is switched on and the view moved to slide 8, Outlook 1, in the
            // last section, before the command is taken from the active window's context.
            start.Addin.OnToggleAction(new HostRibbonControl("CmdAgenda"), true);
            start.App.ActiveWindow.View.GotoSlide(8);
            var window = start.Addin.Container.ComponentByType<global::CalvaTia.WindowManagement.WindowManagement>().ActiveWindowContext;
            window.CommandByType<CommandAgendaEditAndAddSection>().Execute(null);
            // The new section is fourth and has no slides yet, so the slide count stays at nine
            // while each agenda slide gains a row.
            start.WaitOnUiThread(() => deck.SectionProperties.Count == 4 && Rows(deck.Slides[7]).Length == 4);

            Assert.Equal("New Section Name", deck.SectionProperties.Name(4));
            // The new row ends in a space because the section has no first slide to link to.
            Assert.All(new[] { 3, 4, 7 }, i => Assert.Equal("agenda_s_1 New Section Name ", Rows(deck.Slides[i]).Last()));

            // Moving slide 9, Outlook 2, to the start of section 4 gives the new section a slide,
            // so the next update adds its divider and the deck grows to ten slides.
            deck.Slides[9].MoveToSectionStart(4);
            start.Addin.OnAction(new HostRibbonControl("CommandAgendaUpdate"));
            start.WaitOnUiThread(() => deck.Slides.Count == 10 && Rows(deck.Slides[9]).Length == 4);
            Slide divider = deck.Slides[deck.SectionProperties.FirstSlide(4)];
            Assert.Equal("evvotix_divider", divider.CustomLayout.Name);
            // The new section's row now links to its divider and is marked agenda_s_2 only on that
            // divider, which is its own current section.
            Assert.Equal(new[] { "1", "1", "1", "2" }.Select(n => "agenda_s_" + n + " New Section Name " + divider.SlideID + "," + divider.SlideIndex + ",-"),
                new[] { 3, 4, 7, divider.SlideIndex }.Select(i => Rows(deck.Slides[i]).Last()));
        }
    }
}
