using System.Linq;
using System.Threading;
using CalvaTia.StylePainter.Models;
using CalvaTia.TemplateChanger.Models;
using MelmeTor.Model.Commands;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Xunit;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace Tests.CalvaTia
{
    /// <summary>Style creation and the template changer, each on an add-in started as PowerPoint starts it.</summary>
    public class StylesAndTemplatesTests
    {
        [Fact]
        public void CreateStylePressedOnTheRibbonCopiesTheSelectedShapeIntoTheStyleLayout()
        {
            using (var start = new AddinStart())
            {
                start.TwoSelectedBoxes()[0].Select();
                start.Addin.OnToggleAction(new HostRibbonControl("CmdCreateStyle"), true);
                CustomLayout layout = null;
                for (int i = 0; i < 100 && (layout == null || layout.Shapes.Count == 0); i++, Thread.Sleep(50))
                    layout = start.Presentation.StyleLayouts().FirstOrDefault();
                Assert.Equal("First box", Assert.Single(layout.Shapes.Cast<Shape>()).TextFrame.TextRange.Text);
                Assert.Same(layout, start.App.ActiveWindow.View.Slide);
            }
        }

        [Fact]
        public void ATemplateChangeToALayoutThatAddsAPlaceholderRunsTheDefaultProcessorsOnIt()
        {
            using (var start = new AddinStart())
            {
                Presentation presentation = start.Presentation;
                presentation.Designs.Clone(presentation.Designs[1]).Name = "Design B";
                Slide slide = presentation.Slides.Add(presentation.Slides.Count + 1, PpSlideLayout.ppLayoutTitleOnly);
                slide.Shapes[1].TextFrame.TextRange.Text = "Title";
                start.App.ActiveWindow.View.GotoSlide(slide.SlideIndex);
                start.Addin.OnToggleAction(new HostRibbonControl("CmdTemplateChanger"), true);
                var changer = start.Addin.Container.ComponentByType<global::CalvaTia.WindowManagement.WindowManagement>()
                    .ActiveWindowContext.ComponentByType<TemplateChangerDocument>();
                // What the view's design box and the slide's apply toggle do.
                changer.Design.ValueStr = "Design B";
                ((CommandOnOff)changer.CurrentSlide.Value.CommandApply).IsChecked = true;
                Assert.Equal("Design B", slide.Design.Name);
                Assert.Equal("Title and Content", slide.CustomLayout.Name);
                // The content placeholder the layout added came empty: ProcessorDeleteEmptyPlaceholders deleted it.
                Assert.Equal("Title", Assert.Single(slide.Shapes.Cast<Shape>()).TextFrame.TextRange.Text);
            }
        }
    }
}
