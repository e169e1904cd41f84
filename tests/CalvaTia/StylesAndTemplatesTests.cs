/*
 * Drives the add-in through ribbon actions and commands on a live presentation, then checks the
 * slides, layouts, views and selection that result. CreateStyle is the shared setup: it turns the
 * first of two selected boxes into a style and polls until the style layout holds a shape. The
 * navigation and edit tests start from that layout, and the template test switches a slide to a
 * cloned design. Each test owns one AddinStart, disposed at the end of its using block.
 */
using System.Linq;
using System.Threading;
using CalvaTia.StylePainter.Commands;
using CalvaTia.StylePainter.Models;
using CalvaTia.TemplateChanger.Models;
using MelmeTor.Model.Commands;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Xunit;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace Tests.CalvaTia
{
    /// <summary>Style creation, navigation and editing, and the template changer, each on an add-in started as PowerPoint starts it.</summary>
    public class StylesAndTemplatesTests
    {
        [Fact]
        public void CreateStylePressedOnTheRibbonCopiesTheSelectedShapeIntoTheStyleLayout()
        {
            using (var start = new AddinStart())
            {
                // CreateStyle returns the style layout and leaves it shown in the window, which
                // the second assertion relies on.
                CustomLayout layout = CreateStyle(start);
                Assert.Equal("First box", Assert.Single(layout.Shapes.Cast<Shape>()).TextFrame.TextRange.Text);
                Assert.Same(layout, start.App.ActiveWindow.View.Slide);
            }
        }

        /// <summary>The first box made a style through the ribbon; the style layout, shown in master view.</summary>
        static CustomLayout CreateStyle(AddinStart start)
        {
            // Only the first box is selected, so the style is made from exactly one shape.
            start.TwoSelectedBoxes()[0].Select();
            start.Addin.OnToggleAction(new HostRibbonControl("CmdCreateStyle"), true);
            CustomLayout layout = null;
            // The layout is filled after the toggle returns, so this polls up to 100 times, 50 ms
            // apart (about 5 s). It stops once a style layout with at least one shape exists. On
            // timeout it returns null or an empty layout, and the caller's assertions then fail.
            for (int i = 0; i < 100 && (layout == null || layout.Shapes.Count == 0); i++, Thread.Sleep(50))
                layout = start.Presentation.StyleLayouts().FirstOrDefault();
            return layout;
        }

        [Fact]
        public void NextAndPreviousStyleWalkTheStyleLayoutsShapesWrapping()
        {
            using (var start = new AddinStart())
            {
                CustomLayout layout = CreateStyle(start);
                layout.Shapes.AddShape(MsoAutoShapeType.msoShapeOval, 500, 100, 80, 80);  // the user draws a second style
                // Navigation starts from the first style, so each step below has a known
                // neighbour.
                layout.Shapes[1].Select();
                start.Addin.OnAction(new HostRibbonControl("CommandChangeStyleNext"));
                // With two styles, Next moves from 1 to 2, Next again wraps from 2 to 1, and
                // Previous wraps from 1 back to 2.
                Assert.Equal(layout.Shapes[2].Id, start.App.ActiveWindow.Selection.ShapeRange[1].Id);
                start.Addin.OnAction(new HostRibbonControl("CommandChangeStyleNext"));
                Assert.Equal(layout.Shapes[1].Id, start.App.ActiveWindow.Selection.ShapeRange[1].Id);
                start.Addin.OnAction(new HostRibbonControl("CommandChangeStylePrevious"));
                Assert.Equal(layout.Shapes[2].Id, start.App.ActiveWindow.Selection.ShapeRange[1].Id);
            }
        }

        [Fact]
        public void EditingAStyleShowsTheStyleLayoutAndSelectsTheStyle()
        {
            using (var start = new AddinStart())
            {
                CustomLayout layout = CreateStyle(start);
                // Leaves the style layout for slide 1, so the edit command must navigate back by
                // itself.
                start.App.ActiveWindow.View.GotoSlide(1);
                // The styles list's edit, as StyleTreeNode.Commands makes it (the node holds a WPF image, which Mono cannot load).
                start.Addin.Container.Factory.Create<CommandEditStyle>(start.Addin.Container, layout.Shapes[1]).Execute(null);
                DocumentWindow window = start.App.ActiveWindow;
                // The view switch and selection are applied asynchronously; this waits up to about
                // 5 s for a shape selection before asserting.
                for (int i = 0; i < 100 && window.Selection.Type != PpSelectionType.ppSelectionShapes; i++) Thread.Sleep(50);
                Assert.Same(layout, window.View.Slide);
                Assert.Equal(PpViewType.ppViewSlideMaster, window.ViewType);
                Assert.Equal(layout.Shapes[1].Id, window.Selection.ShapeRange[1].Id);
            }
        }

        [Fact]
        public void ATemplateChangeToALayoutThatAddsAPlaceholderRunsTheDefaultProcessorsOnIt()
        {
            using (var start = new AddinStart())
            {
                Presentation presentation = start.Presentation;
                // A second design is needed so there is something to switch to; it is a clone of
                // the first under a new name.
                presentation.Designs.Clone(presentation.Designs[1]).Name = "Design B";
                // A title-only slide whose title gets text, so only the title survives once the
                // added placeholder is removed.
                Slide slide = presentation.Slides.Add(presentation.Slides.Count + 1, PpSlideLayout.ppLayoutTitleOnly);
                slide.Shapes[1].TextFrame.TextRange.Text = "Title";
                start.App.ActiveWindow.View.GotoSlide(slide.SlideIndex);
                // Opening the template changer creates the TemplateChangerDocument in the active
                // window's context, which is looked up next.
                start.Addin.OnToggleAction(new HostRibbonControl("CmdTemplateChanger"), true);
                var changer = start.Addin.Container.ComponentByType<global::CalvaTia.WindowManagement.WindowManagement>()
                    .ActiveWindowContext.ComponentByType<TemplateChangerDocument>();
                // What the view's design box and the slide's apply toggle do.
                changer.Design.ValueStr = "Design B";
                ((CommandOnOff)changer.CurrentSlide.Value.CommandApply).IsChecked = true;
                Assert.Equal("Design B", slide.Design.Name);
                // The new layout has a content placeholder that the title-only slide lacked; this
                // is the placeholder the processors act on.
                Assert.Equal("Title and Content", slide.CustomLayout.Name);
                // The content placeholder the layout added came empty: ProcessorDeleteEmptyPlaceholders deleted it.
                Assert.Equal("Title", Assert.Single(slide.Shapes.Cast<Shape>()).TextFrame.TextRange.Text);
            }
        }
    }
}
