/*
 * Starts the add-in once per test class the way the host does, and tests what that start produces.
 * AddinStart makes the host's calls in order and keeps the ribbon XML for other classes, and
 * Dispose makes the two shutdown calls. xUnit shares one AddinStart across all tests of a class
 * that declares IClassFixture<AddinStart>. Because of that sharing, helpers such as
 * TwoSelectedBoxes add new slides instead of reusing old ones.
 */
using System;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Extensibility;
using MelmeTor.Threading;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Xunit;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace Tests.CalvaTia
{
    /// <summary>
    /// The add-in loaded as PowerPoint loads it, once for the class: Connect created, the host's calls made in order on
    /// the stand-in Application. Under Mono the start stops at its last step, InitViews (WPF windows).
    /// </summary>
    public class AddinStart : IDisposable
    {
        public readonly Application App = new Application();
        public readonly Presentation Presentation;
        public readonly global::CalvaTia.Connect Addin = new global::CalvaTia.Connect();
        public readonly string RibbonXml;

        public AddinStart()
        {
            Presentation = App.Presentations.Add();
            // An empty array is passed for the host's custom argument, by ref as the interface
            // requires.
            Array custom = new object[0];
            // Connect is passed as its own add-in instance.
            Addin.OnConnection(App, ext_ConnectMode.ext_cm_Startup, Addin, ref custom);
            Addin.OnStartupComplete(ref custom);
            // The ribbon XML is requested after startup completes, and OnLoad then hands over the
            // ribbon UI object.
            RibbonXml = Addin.GetCustomUI("Microsoft.PowerPoint.Presentation");
            Addin.OnLoad(new HostRibbonUI());
            Addin.CTPFactoryAvailable(new HostCTPFactory());
        }

        /// <summary>Waits for a job that runs in slices, reading the condition on the add-in's screen thread between its steps.</summary>
        public void WaitOnUiThread(Func<bool> condition)
        {
            IDispatcher ui = Addin.Container.ComponentByType<WorkerThreadPool>().UiThread;
            bool done = false;
            // Up to 200 checks 50 ms apart, each run on the UI dispatcher through Invoke. No
            // assertion follows, so after a timeout the method just returns and the caller must
            // check.
            for (int i = 0; i < 200 && !done; i++, Thread.Sleep(50))
                ui.Invoke(() => done = condition(), "test");
        }

        /// <summary>A new slide with two boxes, both selected as the user would select them.</summary>
        public Shape[] TwoSelectedBoxes()
        {
            // Each call appends its own blank slide, so tests that share the fixture do not see
            // each other's shapes.
            Slide slide = Presentation.Slides.Add(Presentation.Slides.Count + 1, PpSlideLayout.ppLayoutBlank);
            Shape first = slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 100, 150, 200, 100);
            Shape second = slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 340, 180, 150, 120);
            first.TextFrame.TextRange.Text = "First box";
            second.TextFrame.TextRange.Text = "Second box";
            // The slide is shown first, so the selection is made in the active window.
            App.ActiveWindow.View.GotoSlide(slide.SlideIndex);
            first.Select();
            // msoFalse adds the second box to the selection instead of replacing it.
            second.Select(MsoTriState.msoFalse);
            return new[] { first, second };
        }

        public void Dispose()
        {
            Array custom = new object[0];
            // OnBeginShutdown runs before OnDisconnection, the order the host uses at shutdown.
            Addin.OnBeginShutdown(ref custom);
            Addin.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
        }
    }

    public class StartTests : IClassFixture<AddinStart>
    {
        readonly AddinStart start;

        public StartTests(AddinStart start) { this.start = start; }

        [Fact]
        public void OnConnectionStartsTheContainerOnTheHostAndTheRibbonListsItsComponentsCommands()
        {
            // The container must be of type SlideProof and already initialized when the fixture
            // finished starting.
            var container = Assert.IsType<global::CalvaTia.SlideProof>(start.Addin.Container);
            Assert.True(container.IsInitialized);
            Assert.Same(container.ComponentByType<global::CalvaTia.PptApi.PptApi>(), start.Addin.PptApi);
            Assert.Same(start.App, start.Addin.PptApi.Application);
            Assert.Same(container.ComponentByType<global::CalvaTia.Ribbon.Ribbon>(), start.Addin.Ribbon);
            var ids = XDocument.Parse(start.RibbonXml).Descendants().Select(e => (string)e.Attribute("id")).ToList();
            Assert.Contains("CommandShowManual", ids);
            Assert.Contains("ShiftCaptions", ids);
            Assert.Contains("CommandMakePowerShape", ids);
        }

        [Fact]
        public void ShiftCaptionsSwapsTheTextsOfTheTwoSelectedShapes()
        {
            Shape[] boxes = start.TwoSelectedBoxes();
            start.Addin.OnAction(new HostRibbonControl("ShiftCaptions"));
            Assert.Equal("Second box", boxes[0].TextFrame.TextRange.Text);
            Assert.Equal("First box", boxes[1].TextFrame.TextRange.Text);
        }

        [Fact]
        public void AnOutlineWeightTakesItsStateFromTheToggleAndIsNotRunByAPlainButton()
        {
            Shape[] boxes = start.TwoSelectedBoxes();
            var control = new HostRibbonControl("CommandMenuOutlineWeight.3");
            start.Addin.OnAction(control);
            // A plain OnAction leaves the weight at 0.75; only the toggle sets 1 on both boxes and
            // makes the control report pressed.
            Assert.Equal(0.75f, boxes[0].Line.Weight);
            start.Addin.OnToggleAction(control, true);
            Assert.All(boxes, b => Assert.Equal(1f, b.Line.Weight));
            Assert.True(start.Addin.OnGetPressed(control));
        }

        [Fact]
        public void MakePowerShapeGroupsTheSelection()
        {
            Shape[] boxes = start.TwoSelectedBoxes();
            Slide slide = start.Presentation.Slides[start.Presentation.Slides.Count];
            start.Addin.OnAction(new HostRibbonControl("CommandMakePowerShape"));
            // Both boxes become one group, now the slide's only shape.
            Assert.Equal(1, slide.Shapes.Count);
            Assert.Equal(MsoShapeType.msoGroup, slide.Shapes[1].Type);
        }

        [Fact]
        public void AControlIsVisibleByItsCommandAndTheDynamicMenuListsItsItems()
        {
            Assert.True(start.Addin.OnGetVisible(new HostRibbonControl("ShiftCaptions")));
            // An id with no command is reported as invisible instead of throwing.
            Assert.False(start.Addin.OnGetVisible(new HostRibbonControl("NoSuchControl")));
            string menu = start.Addin.OnGetDynamicMenuContent(new HostRibbonControl("CommandMenuProofingLanguages"));
            // The dynamic menu returns XML text whose root must hold at least one item.
            Assert.NotEmpty(XDocument.Parse(menu).Root.Elements());
        }

        [Fact]
        public void OnDisconnectionRunsTheShutdownOfASecondStart()
        {
            // A second, separate start, so disposing it leaves the class fixture the other tests
            // share still running.
            var second = new AddinStart();
            // The ribbon is kept before Dispose, so the test can check afterwards that shutdown
            // cleared its RibbonUI.
            var ribbon = second.Addin.Ribbon;
            Assert.NotNull(ribbon.RibbonUI);
            second.Dispose();
            Assert.False(second.Addin.Container.IsInitialized);
            Assert.Null(ribbon.RibbonUI);
        }
    }
}
