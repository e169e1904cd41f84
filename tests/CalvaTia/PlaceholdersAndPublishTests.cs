/*
 * Drives the add-in the way a user would, through ribbon action ids and its component container,
 * against the single PowerPoint session that the AddinStart fixture opens. Each test builds slides
 * or shapes in the fixture's presentation and fires a command. Where that work can finish after
 * the call returns, the test polls in 20 ms sleeps, then asserts on shape text, on files written
 * or on the library index. The presentation, the publish settings and the private library path are
 * shared by every test of the class, so tests that change them put them back in finally blocks.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using CalvaTia.Library.Commands;
using CalvaTia.Library.Jobs;
using CalvaTia.Library.Models;
using MelmeTor.Model;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Xunit;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace Tests.CalvaTia
{
    /// <summary>
    /// The placeholders update and the footnote update pressed on the add-in's start, and a deck saved in a subfolder
    /// of the private library (set to a folder of the test's own) published from its window.
    /// </summary>
    public class PlaceholdersAndPublishTests : IClassFixture<AddinStart>
    {
        /// <summary>
        /// Shared by every test of the class through IClassFixture, so slides added by one test
        /// stay in the presentation for the next.
        /// </summary>
        readonly AddinStart start;

        public PlaceholdersAndPublishTests(AddinStart start) { this.start = start; }

        Slide NewSlide()
        {
            // PowerPoint collections count from 1, so this is the master's second custom layout;
            // the footnote tests take Shapes[2] on it as the body text.
            Slide slide = start.Presentation.Slides.AddSlide(start.Presentation.Slides.Count + 1, start.Presentation.SlideMaster.CustomLayouts[2]);
            // Commands act on the active window's slide, so the new slide is made current before
            // any command fires.
            start.App.ActiveWindow.View.GotoSlide(slide.SlideIndex);
            return slide;
        }

        [Fact]
        public void ThePlaceholdersUpdateRefreshesADateOnAMasterShapeAndKeepsTheShape()
        {
            Shapes master = start.Presentation.SlideMaster.Shapes;
            // A plain shape on the master, checked afterwards to show the update neither moved,
            // duplicated nor dropped it.
            master.AddShape(MsoAutoShapeType.msoShapeRectangle, 860, 20, 80, 40).Name = "@ $Logo [all slides]$";
            var confidential = master.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 20, 500, 300, 30);
            confidential.Name = "@ $Confidential [all slides]$";
            // The span between {date} and {/date} holds a date format; the assertion expects the
            // whole span replaced by today's date in that format.
            confidential.TextFrame2.TextRange.Text = "Confidential {date}dd.MM.yyyy{/date}";
            NewSlide();
            start.Addin.OnAction(new HostRibbonControl("CommandUpdatePlaceholders"));
            // Up to 100 polls of 20 ms, about two seconds, until the tag is gone, since the
            // refresh can land after OnAction returns.
            for (int wait = 0; wait < 100 && confidential.TextFrame2.TextRange.Text.Contains("{date}"); wait++) Thread.Sleep(20);

            Assert.Equal("Confidential " + DateTime.Now.ToString("dd.MM.yyyy"), confidential.TextFrame2.TextRange.Text);
            var logo = master.Cast<Shape>().Single(s => s.Name == "@ $Logo [all slides]$");
            Assert.Equal(new[] { 860f, 20f }, new[] { logo.Left, logo.Top });
        }

        [Fact]
        public void TheFootnoteUpdateKeepsEachNoteWithItsRenumberedMark()
        {
            Slide slide = NewSlide();
            var body = slide.Shapes[2].TextFrame2.TextRange;
            body.Text = "Revenue*b rose strongly*a";
            // Characters is 1-based: "Revenue" takes 1–7, so "*b" sits at 8–9 and the final "*a"
            // at 24–25; both are raised to superscript as footnote marks.
            body.Characters(8, 2).Font.Superscript = MsoTriState.msoTrue;
            body.Characters(24, 2).Font.Superscript = MsoTriState.msoTrue;
            var footnote = slide.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 66, 490, 828, 40);
            footnote.Name = "Footnote";
            // The notes are listed a then b, but in the body b comes first, so renumbering in
            // reading order has to swap the labels and move each note with its mark.
            footnote.TextFrame2.TextRange.Text = "Source: company data\r*a growth note\r*b revenue note";

            start.Addin.OnAction(new HostRibbonControl("CommandUpdateFootnote"));

            Assert.Equal("Revenue*a rose strongly*b", body.Text);
            Assert.Equal("Source: company data\r*a revenue note\r*b growth note", footnote.TextFrame2.TextRange.Text);
        }

        [Fact]
        public void ANoteAddedBeforeAnExistingMarkTakesTheFirstLabel()
        {
            Slide slide = NewSlide();
            var body = slide.Shapes[2].TextFrame2.TextRange;
            body.Text = "Revenue grew strongly. Costs fell sharply.";
            var footnote = slide.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 66, 490, 828, 40);
            footnote.Name = "Footnote";
            footnote.TextFrame2.TextRange.Text = "Source: company data";
            // Selection (9, 13) is "grew strongly" and (1, 7) is "Revenue". The second note goes
            // in ahead of the first, so it must take *a and push the first to *b.
            foreach (var add in new[] { Tuple.Create(9, 13, "first note"), Tuple.Create(1, 7, "second note") })
            {
                body.Characters(add.Item1, add.Item2).Select();
                start.Addin.OnAction(new HostRibbonControl("CommandAddFootnote"));
                // The add runs in slices on the add-in's screen thread; its last step leaves a space after the new label.
                start.WaitOnUiThread(() => footnote.TextFrame2.TextRange.Text.EndsWith(" ") || footnote.TextFrame2.TextRange.Text.Contains(" \r"));
                // The note typed at the caret the add leaves there.
                footnote.TextFrame2.TextRange.Characters(1, start.App.ActiveWindow.Selection.TextRange2.Start - 1).InsertAfter(add.Item3);
            }

            Assert.Equal("Revenue*a grew strongly*b. Costs fell sharply.", body.Text);
            Assert.Equal("Source: company data\r*a second note\r*b first note", footnote.TextFrame2.TextRange.Text);
        }

        [Fact]
        public void ADirectoryPublishedInSelectedSlidesModePublishesEachFile()
        {
            var container = start.Addin.Container;
            var publish = container.ComponentByType<PublishDocument>();
            var mode = publish.PublishMode;
            // The mode and the publish types are captured so finally can restore what the shared
            // pane had before.
            var before = Tuple.Create(mode.Value, publish.PublishTypes.ValueByType);
            // A GUID in the folder name keeps runs and parallel tests from sharing a folder.
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "PublishDirectory_" + Guid.NewGuid().ToString("N")));
            try
            {
                // SaveCopyAs writes the copy into the folder and leaves the fixture's presentation
                // at its own path.
                start.Presentation.SaveCopyAs(Path.Combine(dir.FullName, "batch.pptx"));
                mode.Value = PublishMode.SelectedSlides;

                container.CommandByType<CommandPublishDirectory>().PublishFiles(dir.GetFiles());

                // Each file of the folder is published next to it, whatever the publish pane's mode.
                Assert.True(File.Exists(Path.Combine(dir.FullName, "batch." + LibraryPart.FILE_SUFFIX)));
            }
            finally
            {
                // The directory publish leaves the automatic publish type chosen.
                mode.Value = before.Item1;
                publish.PublishTypes.ValueByType = before.Item2;
                // Clean-up is best effort; an IOException here would otherwise hide the test's own
                // result.
                try { dir.Delete(true); } catch (IOException) { }
            }
        }

        [Fact]
        public void ADeckInALibrarySubfolderPublishesAndIsFound()
        {
            var container = start.Addin.Container;
            var library = container.ComponentByType<global::CalvaTia.Library.Library>();
            // Returns only after three checks in a row find the queue empty with no action in
            // progress; any busy check sets the count back to 0. Idle, busy, idle, idle, idle
            // returns after the fifth check.
            Action idle = () => { for (int n = 0; n < 3; n = library.FileJobQueue.Count == 0 && library.FileJobQueue.ActionsInProgress.Value == 0 ? n + 1 : 0) Thread.Sleep(20); };
            // Not under the temp folder: the library crawl skips temp, program and app data folders.
            var dir = Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "PublishTests_" + Guid.NewGuid().ToString("N")));
            // The first LibraryPath under the library's paths; its old value is kept for finally.
            var privatePath = library.Paths.ChildrenOfType<LibraryPath>().First().Path;
            string before = privatePath.Value;
            try
            {
                // Settling the queue on both sides of the path change lets the jobs it starts
                // finish before the deck is saved into the new folder.
                idle();
                privatePath.Value = dir.FullName;
                idle();
                start.Presentation.Slides.AddSlide(1, start.Presentation.SlideMaster.CustomLayouts[2]).Shapes[1].TextFrame.TextRange.Text = "Quarterly budget";
                // SaveAs moves the fixture's presentation into "sub", which makes up the "sub/"
                // path in the expected index entry.
                start.Presentation.SaveAs(Path.Combine(dir.CreateSubdirectory("sub").FullName, "deck.pptx"));

                // The publish pane opened by the ribbon, then its publish command.
                start.Addin.OnAction(new HostRibbonControl("CommandShowOrPublishPresentation"));
                // The active window's context holds the publish pane's commands and the library
                // document.
                var window = container.ComponentByType<global::CalvaTia.WindowManagement.WindowManagement>().ActiveWindowContext;
                window.CommandByType<CommandPublish>().Execute(null);
                idle();

                // After the install the library shows the new part.
                var document = window.ComponentByType<LibraryDocument>();
                // Polls for up to about two seconds until the library document has built its
                // filters.
                for (int wait = 0; wait < 100 && document.Filters.Children.Count == 0; wait++) Thread.Sleep(20);
                var found = library.Index.Find(document.SearchText.Value, document.CreateFilter());
                // Entries are formatted as Path + File + ":" + slide index + " " + title, so this
                // expects slide 1 of deck.pptx in "sub" carrying the title typed above.
                Assert.Contains("sub/deck:1 Quarterly budget", found.Select(e => e.Path + e.File + ":" + e.SlideIndex + " " + e.Title));
            }
            finally
            {
                // Separate queue for the uninstall jobs; only parts rooted under this test's
                // folder are removed.
                var queue = new JobQueue(container, "LibraryFiles");
                foreach (var part in library.Parts.InstalledParts.Where(p => p.Path.Root.StartsWith(dir.FullName)))
                    queue.Enqueue(new UninstallPartJob(container, PartUninstallReason.PartHasNoPath, null, part.Path, library.Parts, library.Index));
                // Putting the old path back starts jobs of its own, which idle waits out before
                // the folder is deleted.
                privatePath.Value = before;
                idle();
                try { dir.Delete(true); } catch (IOException) { }
            }
        }
    }
}
