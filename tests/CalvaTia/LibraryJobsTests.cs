/*
 * Runs library scenarios against one add-in start that xUnit shares across the class. Each test
 * publishes decks into its own folder, crawls that folder into the start's library and checks the
 * index, a window's library document, the builder and the ribbon. The constructor waits until the
 * start's file jobs are quiet. Publish writes a deck, exports its slides into an index in a temp
 * folder and packs them into a part file next to the deck; Update then crawls the folder so the
 * parts get installed. Dispose uninstalls every part rooted in the folder and deletes it.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using CalvaTia.Builder.Models;
using CalvaTia.Common.Commands;
using CalvaTia.Library.Commands;
using CalvaTia.Library.Index;
using CalvaTia.Library.Jobs;
using CalvaTia.Library.Models;
using CalvaTia.Library.Publishing;
using CalvaTia.WindowManagement.Models;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using Microsoft.Office.Core;
using Xunit;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace Tests.CalvaTia
{
    /// <summary>
    /// The library of the add-in's start: decks published into a folder of the test's own and installed into the
    /// start's library parts and index (the category set on publishing tells the test's entries apart).
    /// </summary>
    public class LibraryJobsTests : IClassFixture<AddinStart>, IDisposable
    {
        readonly AddinStart start;
        readonly Container container;
        readonly global::CalvaTia.Library.Library library;
        // Not under the temp folder: the library crawl skips temp, program and app data folders.
        readonly DirectoryInfo dir = Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "LibraryJobsTests_" + Guid.NewGuid().ToString("N")));
        readonly string category = "c" + Guid.NewGuid().ToString("N");

        public LibraryJobsTests(AddinStart start)
        {
            this.start = start;
            container = start.Addin.Container;
            library = container.ComponentByType<global::CalvaTia.Library.Library>();
            // The start's own library jobs (path check, update) run first.
            for (int idle = 0; idle < 3; idle = library.FileJobQueue.Count == 0 && library.FileJobQueue.ActionsInProgress.Value == 0 ? idle + 1 : 0)
                Thread.Sleep(20);
        }

        public void Dispose()
        {
            // A queue that is never started runs each job as soon as it is enqueued, so the
            // uninstalls finish before the folder is deleted.
            var queue = new JobQueue(container, "LibraryFiles");
            foreach (var part in library.Parts.InstalledParts.Where(p => p.Path.Root.StartsWith(dir.FullName)))
                queue.Enqueue(new UninstallPartJob(container, PartUninstallReason.PartHasNoPath, null, part.Path, library.Parts, library.Index));
            // An IOException is swallowed, so a file the host still holds does not turn teardown
            // into a failure.
            try { dir.Delete(true); } catch (IOException) { }
        }

        /// <summary>A deck of slides with these titles, saved and published into the test's folder.</summary>
        void Publish(string file, params string[] titles) { Publish(IndexEntryType.Slide, file, titles); }

        /// <summary>The same, its slides published as entries of that type, its file in a subfolder where it names one.</summary>
        void Publish(IndexEntryType type, string file, params string[] titles)
        {
            // For "Section01/sales.pptx" this creates the Section01 subfolder; for a bare file
            // name it is the test's own folder.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(dir.FullName, file)));
            var deck = start.App.Presentations.Add();
            foreach (var title in titles)
                deck.Slides.AddSlide(deck.Slides.Count + 1, deck.SlideMaster.CustomLayouts[2]).Shapes[1].TextFrame.TextRange.Text = title;
            // The deck is saved into the test folder first; the part file is named after this path
            // with the library suffix.
            deck.SaveAs(Path.Combine(dir.FullName, file));
            var tmp = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "publish_" + Guid.NewGuid().ToString("N")));
            // The temp folder gathers the package's contents: a copy of the deck, then the index
            // written below.
            new PresentationSaverDefault().SavePresentationAs(deck, tmp);
            // The prototype entry carries the test's category to every exported entry.
            var job = new ExportJobDescription { PartPath = new PartPath(new FileInfo(Path.ChangeExtension(Path.Combine(dir.FullName, file), LibraryPart.FILE_SUFFIX))), Dir = tmp, Prototype = new IndexEntry { Category = category } };
            // Each slide is exported as an entry of the requested type, and the entries are saved
            // as one index file in the temp folder.
            IndexFile.Save(container, deck.Slides.Cast<PowerPoint.Slide>().Select(s => new ExportJobSlide(job, s, type).Run()).ToArray(), tmp);
            new PartBuilderPresentation(container).Finish(tmp, new FileInfo(Path.ChangeExtension(Path.Combine(dir.FullName, file), LibraryPart.FILE_SUFFIX)));
            deck.Close();
        }

        /// <summary>An update of the test's folder: crawled, its changed packages installed (a queue not started runs them at once).</summary>
        void Update(LibraryParts parts)
        {
            var queue = new JobQueue(container, "LibraryFiles");
            // The crawl job gets the queue so the installs it finds are enqueued on it and run at
            // once too.
            queue.Enqueue(new CrawlDirectoryJob(container, queue, new LibraryPath(container, dir), dir, parts, library.Index));
        }

        /// <summary>A window's context as WindowManagement makes it, with the components' documents.</summary>
        WindowContext Window()
        {
            var context = container.Factory.Create<WindowContext>(container, start.App.ActiveWindow);
            context.Init();
            return context;
        }

        [Fact]
        public void TheRibbonListsTheLibraryToggleAndConnectPressesIt()
        {
            var control = XDocument.Parse(start.RibbonXml).Descendants().Single(e => (string)e.Attribute("id") == "CmdLibrary");
            Assert.Equal("OnToggleAction", (string)control.Attribute("onAction"));
            Assert.IsType<CommandToggleLibrary>(container.CommandById("CmdLibrary"));
            // True presses the toggle, as the ribbon passes it for a toggle button.
            start.Addin.OnToggleAction(new HostRibbonControl("CmdLibrary"), true);
            var pane = container.ComponentByType<global::CalvaTia.WindowManagement.WindowManagement>().ActiveWindowContext.PaneBySize(PaneSize.Big);
            Assert.True(pane.IsPaneVisible.Value);
            Assert.Same(container.ComponentByType<LibraryDocument>(), pane.ActiveView.Value);
        }

        [Fact]
        public void AFilterWithoutSearchTextFindsTheEntriesItAdmits()
        {
            Publish("sales.pptx", "Budget", "Team");
            Publish("travel.pptx", "Holiday");
            Update(library.Parts);
            // A window's library document, its type filter switched on through its own command.
            var document = Window().ComponentByType<LibraryDocument>();
            // Only slide entries are admitted; the category filter below keeps the start's other
            // library entries out.
            document.Commands.CommandByType<CommandFilterTypeMenu>().Commands.OfType<CommandFilterTypeOnOff>().Single(c => c.Type == IndexEntryType.Slide).IsChecked = true;
            document.AddFilter(new ItemFilterFactory().CreateFilterForCategory(container, category));

            var found = library.Index.Find(document.SearchText.Value, document.CreateFilter());

            // Sales has two slides and travel one, so three entries are found; they are sorted
            // because the index's order is not asserted.
            Assert.Equal(new[] { "sales:1", "sales:2", "travel:1" }, found.Select(e => e.File + ":" + e.SlideIndex).OrderBy(a => a));
        }

        [Fact]
        public void AFilterWithoutSearchTextListsTheEntriesItAdmitsGroupedByTheChosenGrouper()
        {
            Publish("sales.pptx", "Budget", "Team");
            Publish("travel.pptx", "Holiday");
            Update(library.Parts);
            var document = Window().ComponentByType<LibraryDocument>();
            // Entries are grouped by their file.
            document.Commands.CommandByType<CommandGroupingTypeMenu>().Commands.OfType<CommandCustomOnOffValue<ILibraryGrouper>>().Single(c => c.Value is LibraryGrouperFile).IsChecked = true;
            document.Commands.CommandByType<CommandFilterTypeMenu>().Commands.OfType<CommandFilterTypeOnOff>().Single(c => c.Type == IndexEntryType.Slide).IsChecked = true;
            document.AddFilter(new ItemFilterFactory().CreateFilterForCategory(container, category));

            // The document fills its children after these calls return; this polls for up to 250 ×
            // 20 ms = 5 s until there are two groupings and three items.
            for (int wait = 0; wait < 250 && document.Children.Count < 5; wait++)
                Thread.Sleep(20);

            // Each grouping precedes its own items in the flat child list.
            Assert.Equal(new[] { "sales", "sales:1", "sales:2", "travel", "travel:1" }, document.Children.Select(n => n is LibraryItem ? ((LibraryItem)n).Entries.Single().File + ":" + ((LibraryItem)n).Entries.Single().SlideIndex : ((LibraryGrouping)n).Key.ToString()));
        }

        [Fact]
        public void ASecondUpdateReinstallsNothingThatDidNotChange()
        {
            Publish("sales.pptx", "Budget");
            Update(library.Parts);
            // The parts as the next start reads them from the library's parts folder.
            var parts = new LibraryParts(container, library.Parts.Dir);
            parts.Load();
            var installed = parts.InstalledParts.Where(p => p.Path.Root.StartsWith(dir.FullName)).ToArray();

            // The second crawl uses the freshly loaded parts, so any reinstall would replace the
            // loaded object.
            Update(parts);

            Assert.Single(installed);
            // The same part object still answers for its ID, so the unchanged package was not
            // reinstalled.
            Assert.Same(installed[0], parts.PartById(installed[0].Path.ID));
        }

        [Fact]
        public void TheBuilderGeneratesADeckWithItsSections()
        {
            Publish(IndexEntryType.Template, "Cover/plain.pptx", "Cover");
            Publish("Section01/sales.pptx", "Budget", "Team");
            Publish("Section02/travel.pptx", "Holiday");
            Update(library.Parts);
            // The builder as its ribbon command makes it; the user picks the cover's template and the two sections' slides.
            var builder = container.Factory.Create<BuilderDocument>(container);
            // The content steps are matched by the subfolder names the decks were published into.
            var steps = builder.Process.AllChildren().OfType<BuilderNodeContent>().Where(s => new[] { "Cover", "Section01", "Section02" }.Contains(s.Folder)).ToArray();
            foreach (var step in steps)
            {
                // Each step's library fills later; this waits up to 5 s for its first item before
                // selecting the test's own items.
                for (int wait = 0; wait < 250 && !step.Library.ChildrenOfType<LibraryItem>().Any(); wait++)
                    Thread.Sleep(20);
                foreach (var item in step.Library.ChildrenOfType<LibraryItem>().Where(i => i.Entries.First().Root.StartsWith(dir.FullName)).ToArray())
                    item.IsSelected.Value = true;
            }
            var finish = builder.Process.AllChildren().OfType<BuilderNodeFinalization>().Single();
            finish.FilePath.Value = Path.Combine(dir.FullName, "built.pptx");

            finish.CommandBuilderGenerate.Execute(null);

            PowerPoint.Presentation built = null;
            // The built deck opens in the host after the command returns; this polls for up to 5 s
            // for a presentation at that path.
            for (int wait = 0; wait < 250 && built == null; wait++, Thread.Sleep(20))
                built = start.App.Presentations.Cast<PowerPoint.Presentation>().FirstOrDefault(p => p.FullName == finish.FilePath.Value);
            // Two sales slides and one travel slide make three, and the cover template adds no
            // slide of its own. So Section01 starts at slide 1 and Section02 at slide 3.
            Assert.Equal(3, built.Slides.Count);
            Assert.Equal(new[] { steps[1].Annotation.Title + ":1", steps[2].Annotation.Title + ":3" }, Enumerable.Range(1, built.SectionProperties.Count).Select(i => built.SectionProperties.Name(i) + ":" + built.SectionProperties.FirstSlide(i)));
            // The information step takes the deck's title from its first slide once the deck is saved.
            var title = builder.Process.AllChildren().OfType<BuilderNodeInformation>().Single().ChildrenOfType<TreeNodeString>().First();
            // The title stays empty until the step has read it; this waits up to 5 s.
            for (int wait = 0; wait < 250 && title.Data.Value == ""; wait++)
                Thread.Sleep(20);
            Assert.Equal("Budget", title.Data.Value);
        }

        [Fact]
        public void AnUnsavedDeckPublishedAsATemplateIsRefusedAsAFormatNotSupported()
        {
            var deck = start.App.Presentations.Add();
            deck.Slides.AddSlide(1, deck.SlideMaster.CustomLayouts[2]);
            var output = new FileInfo(Path.Combine(dir.FullName, "unsaved." + LibraryPart.FILE_SUFFIX));
            try
            {
                // The template saver keeps a macro-free copy of it; no template entry comes of a deck in no template format.
                Assert.Throws<PartBuilderException>(() => new PartBuilderPresentation(container).Build(new PublishTypeTemplate(container), deck, output, Enumerable.Empty<IndexEntryType>()));
            }
            finally
            {
                // The deck is closed even when the assertion fails, so it is not left open in the
                // shared host.
                deck.Close();
            }
        }

        [Fact]
        public void ADeckGetsItsInsertCommand()
        {
            // Two entries of the Deck type are enough for the factory to offer inserting all
            // slides of the file.
            var deck = new[] { new IndexEntry { Type = IndexEntryType.Deck }, new IndexEntry { Type = IndexEntryType.Deck } };
            Assert.Contains(library.IndexEntryCommandFactory.Create(deck), c => c is CommandInsertAllSlidesFromFile);
        }
    }
}
