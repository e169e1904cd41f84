/*
 * Runs shape commands through the fixture's started add-in on fresh slides from TwoSelectedBoxes,
 * then checks the shapes. Commands are reached either through ribbon callbacks with a control id
 * or by id from the container. A test casts the command when it calls a member that only the
 * concrete type exposes, such as Apply or CreateAutoShapes.
 */
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Xunit;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace Tests.CalvaTia
{
    /// <summary>Shape jobs through the commands as the start creates them, on the stand-in host.</summary>
    public class ShapeJobsTests : IClassFixture<AddinStart>
    {
        readonly AddinStart start;

        public ShapeJobsTests(AddinStart start) { this.start = start; }

        [Fact]
        public void SuperSizeOnAPlainShapeEnlargesItsTextWithTheShape()
        {
            Shape box = start.TwoSelectedBoxes()[0];
            // Selecting the first box again leaves it the only selected shape, so the toggle works
            // on one plain shape.
            box.Select();
            // The font size before resizing; doubling both the width and the height must double
            // it.
            float size = box.TextFrame.TextRange.Font.Size;
            start.Addin.OnToggleAction(new HostRibbonControl("CommandToggleSuperSize"), true);
            box.Width *= 2;
            box.Height *= 2;
            // What the command's timer does once the mouse is released.
            ((global::CalvaTia.Alignment.Commands.CommandToggleSuperSize)start.Addin.Container.CommandById("CommandToggleSuperSize")).Apply();
            Assert.Equal(size * 2, box.TextFrame.TextRange.Font.Size);
        }

        [Fact]
        public void UpdateFootnoteChangesOnlyTheFootnote()
        {
            Shape[] boxes = start.TwoSelectedBoxes();
            // A superscript '*a' marker is appended to the first box; it is the only marker on the
            // slide, so only note *a is still referenced.
            boxes[0].TextFrame2.TextRange.InsertAfter("*a").Font.Superscript = MsoTriState.msoTrue;
            // Added to the last slide, the one TwoSelectedBoxes just created, and named 'Footnote'
            // before the command runs.
            Shape footnote = start.Presentation.Slides[start.Presentation.Slides.Count].Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 100, 450, 400, 40);
            footnote.Name = "Footnote";
            footnote.TextFrame.TextRange.Text = "*a first note\r*b stale note";
            start.Addin.OnAction(new HostRibbonControl("CommandMenuFootnote.1"));
            Assert.Equal("First box*a", boxes[0].TextFrame.TextRange.Text);
            Assert.Equal("Second box", boxes[1].TextFrame.TextRange.Text);
            // The '*b' line has no marker in the boxes and is dropped, while the boxes' texts stay
            // as they were.
            Assert.Equal("*a first note", footnote.TextFrame.TextRange.Text);
        }

        [Fact]
        public void TogglingAPowerShapesStateShowsItsNextLayer()
        {
            start.TwoSelectedBoxes();
            start.Addin.OnAction(new HostRibbonControl("CommandMakePowerShape"));
            // After grouping, the group is the slide's only shape, index 1 in the one-based Shapes
            // collection.
            Shape group = start.Presentation.Slides[start.Presentation.Slides.Count].Shapes[1];
            group.Select();
            var next = start.Addin.Container.CommandById("CommandToggleStateNext");
            next.Execute(null);
            // Each step shows one layer and hides the other: first the first item, then the
            // second.
            Assert.Equal(new[] { true, false }, group.GroupItems.Cast<Shape>().Select(s => s.Visible == MsoTriState.msoTrue));
            next.Execute(null);
            Assert.Equal(new[] { false, true }, group.GroupItems.Cast<Shape>().Select(s => s.Visible == MsoTriState.msoTrue));
        }

        [Fact]
        public void GenerateContentCompletes()
        {
            start.TwoSelectedBoxes();
            int slides = start.Presentation.Slides.Count;
            start.Addin.Container.CommandById("CommandGenerateContent").Execute(null);
            // The command adds exactly 55 slides to the fixture's presentation.
            Assert.Equal(slides + 55, start.Presentation.Slides.Count);
        }

        [Fact]
        public void CreateAutoShapesKeepsEveryShapeInsideItsSlide()
        {
            // A separate presentation from a new Application keeps the generated shapes out of the
            // fixture's presentation.
            Presentation presentation = new Application().Presentations.Add();
            presentation.PageSetup.SlideWidth = 720;                         // 4:3, six cells a row
            ((global::CalvaTia.Content.Commands.CommandCreateAutoShapes)start.Addin.Container.CommandById("CommandCreateAutoShapes")).CreateAutoShapes(presentation);
            // Each shape's bottom edge, Top plus Height, must not pass the layout height; the
            // shape's name labels a failing assert.
            Assert.All(presentation.Slides.Cast<Slide>(), slide => Assert.All(slide.Shapes.Cast<Shape>(), shape => Assert.True(shape.Top + shape.Height <= slide.CustomLayout.Height, shape.Name)));
        }
    }
}
