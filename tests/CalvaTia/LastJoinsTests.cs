/*
 * Drives the add-in started by a shared AddinStart fixture through its ribbon actions, its sliced
 * UI-thread task runner, its window tracking and its colour palettes, and checks what each leaves
 * in PowerPoint. Tests that open or close presentations build an AddinStart of their own, so the
 * shared start's active window does not move. The other tests share one start, so the slides and
 * shapes they add remain for later tests in the class. Results that arrive after a call returns
 * are awaited by polling through WaitFor.
 */
using System;
using System.Linq;
using System.Threading;
using CalvaTia.Colors.Models;
using CalvaTia.WindowManagement;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Xunit;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using Tasks = MelmeTor.Threading.Tasks;

namespace Tests.CalvaTia
{
    /// <summary>The default text box, the task chains' error handlers, windows opened and closed after the start and the palettes' font colour, on the add-in as the start creates it.</summary>
    public class LastJoinsTests : IClassFixture<AddinStart>
    {
        readonly AddinStart start;

        public LastJoinsTests(AddinStart start) { this.start = start; }

        /// <summary>
        /// Polls the condition up to 100 times at 50 ms intervals, about five seconds in all, then
        /// asserts it once more. A condition that is never met fails the test instead of hanging
        /// it, and a condition met early returns at the first true check.
        /// </summary>
        static void WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 100 && !condition(); i++) Thread.Sleep(50);
            Assert.True(condition());
        }

        [Fact]
        public void TheDefaultTextBoxTakesTheSelectedBoxsTextAndPlace()
        {
            Shape box = start.TwoSelectedBoxes()[0];
            box.Select();
            // The presentation's last slide is read before the action runs, and the test expects
            // the new box to appear there as its second shape.
            Slide slide = start.Presentation.Slides[start.Presentation.Slides.Count];
            start.Addin.OnAction(new HostRibbonControl("CommandApplyDefaultTextBox"));
            // The action may finish after OnAction returns. The wait requires exactly two shapes,
            // with the second one named like the selected box, before the assertion reads its text
            // and geometry.
            WaitFor(() => slide.Shapes.Count == 2 && slide.Shapes[2].Name == box.Name);
            Shape copy = slide.Shapes[2];
            Assert.Equal(new object[] { "First box", 100f, 150f, 200f, 100f }, new object[] { copy.TextFrame.TextRange.Text, copy.Left, copy.Top, copy.Width, copy.Height });
        }

        [Fact]
        public void AFailingSliceReachesItsHandler()
        {
            var failure = new InvalidOperationException("slice");
            Exception reached = null;
            // The Invoke's body throws at once, and the third argument is the error handler. The
            // failure may arrive wrapped, so GetBaseException unwraps it to the innermost
            // exception before the identity check.
            Tasks.ProcessSlicedInUiThread(start.Addin.Container, new Tasks.Invoke(start.Addin.Container, () => { throw failure; }), ex => reached = ex);
            WaitFor(() => reached != null);
            Assert.Same(failure, reached.GetBaseException());
        }

        [Fact]
        public void APresentationAddedAfterTheStartGetsItsWindowContext()
        {
            using (var own = new AddinStart())                                          // a start of its own: the new window stays active
            {
                // The new presentation opens its window after the start. WindowManagement must
                // make that window's context the active one and also index it by presentation, and
                // both lookups must give the same object.
                Presentation second = own.App.Presentations.Add();
                var windows = own.Addin.Container.ComponentByType<WindowManagement>();
                Assert.Same(second, windows.ActiveWindowContext.Presentation);
                Assert.Same(windows.ActiveWindowContext, windows.WindowContextByPresentation(second));
            }
        }

        [Fact]
        public void ClosingTheActivePresentationHandsTheContextBackToTheWindowLeft()
        {
            using (var own = new AddinStart())
            {
                Presentation second = own.App.Presentations.Add();
                // Once the second presentation closes, the context of the remaining window, which
                // belongs to the start's own presentation, must become active again.
                second.Close();
                Assert.Same(own.Presentation, own.Addin.Container.ComponentByType<WindowManagement>().ActiveWindowContext.Presentation);
            }
        }

        [Fact]
        public void ThePalettesMarkTheSelectedBoxsFontColour()
        {
            // A slide before the boxes' one: going to theirs changes the slide shown, and the palettes follow its design.
            start.Presentation.Slides.Add(start.Presentation.Slides.Count + 1, PpSlideLayout.ppLayoutBlank);
            Shape[] boxes = start.TwoSelectedBoxes();
            boxes[0].Select();
            var palettes = start.Addin.Container.ComponentByType<WindowManagement>().ActiveWindowContext.ComponentByType<ColorsDocument>().PaletteGroup.FontColors.Value;
            // Picks the first theme colour whose PowerPoint RGB differs from the second box's font
            // colour, so that being checked cannot also match that box. The checked state must
            // then follow the selection: it is cleared when the second box is selected and
            // restored when the first box is selected again.
            var colour = palettes.AllColors.SelectMany(p => p.Commands).First(c => c.Color is global::CalvaTia.Common.Models.ThemeColor && c.Color.ToPptRgb() != boxes[1].TextFrame.TextRange.Font.Color.RGB);
            colour.IsChecked = true;                                                    // the user picks it in the palette
            boxes[1].Select();
            Assert.False(colour.IsChecked);
            boxes[0].Select();
            Assert.True(colour.IsChecked);
        }
    }
}
