/*
 * Drives two ribbon commands that load content from a presentation bundled with the add-in, then
 * checks the target presentation. The job ends after OnAction returns, so each test polls with
 * WaitFor. It waits until the number of open presentations falls back to its value from before the
 * click, which shows the loaded presentation was released.
 */
using System;
using System.Linq;
using System.Threading;
using CalvaTia.Agenda.Models;
using CalvaTia.Common.Models;
using CalvaTia.Library.Models;
using CalvaTia.PowerShapes.Models;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Xunit;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace Tests.CalvaTia
{
    /// <summary>The jobs that load a presentation from the add-in's resources, through their commands on the stand-in host.</summary>
    public class ResourcePresentationsTests : IClassFixture<AddinStart>
    {
        readonly AddinStart start;

        public ResourcePresentationsTests(AddinStart start) { this.start = start; }

        [Fact]
        public void InsertingAHarveyBallPutsItsShapeOnTheSlide()
        {
            // A blank slide is appended and shown, so the inserted shape is its only shape and
            // Single below can find it.
            Slide slide = start.Presentation.Slides.Add(start.Presentation.Slides.Count + 1, PpSlideLayout.ppLayoutBlank);
            start.Presentation.ActiveWindow.Activate();
            start.App.ActiveWindow.View.GotoSlide(slide.SlideIndex);
            // Counted before the click, because the job opens the resource presentation while it
            // runs and closes it when done.
            int open = start.App.Presentations.Count;
            start.Addin.OnAction(new HostRibbonControl("CommandHarveyMenu.1"));
            WaitFor(() => start.App.Presentations.Count == open);       // the resource presentation is released at the end
            Shape ball = slide.Shapes.Cast<Shape>().Single();
            Assert.Equal(HarveyConsts.GUID_HARVEY4, Tag.Load<LibraryShapeTag>(ball).GUID);
            Assert.EndsWith("(1)", ball.Name);                              // the layer of the numerator pressed
        }

        [Fact]
        public void TheDefaultAgendaIsFoundAndAppliedWhereAPresentationHasNone()
        {
            Presentation presentation = start.App.Presentations.Add();
            // The new presentation's own layout names are captured first, so the assertion can
            // require the two agenda layouts appended after them in that order and nothing else
            // changed.
            string[] own = presentation.SlideMaster.CustomLayouts.Cast<CustomLayout>().Select(l => l.Name).ToArray();
            int open = start.App.Presentations.Count;
            start.Addin.OnAction(new HostRibbonControl("CommandAgendaUpdate"));
            // Both conditions must hold at once: the resource presentation is closed and the
            // agenda layout is present.
            WaitFor(() => start.App.Presentations.Count == open && presentation.HasAgendaLayout());
            Assert.Equal(own.Concat(new[] { "agenda", "evvotix_divider" }), presentation.SlideMaster.CustomLayouts.Cast<CustomLayout>().Select(l => l.Name));
        }

        static void WaitFor(Func<bool> condition)
        {
            // Polls up to 200 times 50 ms apart, about ten seconds, then asserts once more, so a
            // timeout fails the test instead of passing silently.
            for (int i = 0; i < 200 && !condition(); i++) Thread.Sleep(50);
            Assert.True(condition());
        }
    }
}
