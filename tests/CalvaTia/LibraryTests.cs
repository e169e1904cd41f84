/*
 * Tests library publishing and indexing, saving selected slides, placeholders, tag removal,
 * PowerShapes states and agenda slide rules against a PowerPoint application of the tests' own,
 * without the full add-in start. The constructor loads the classes of the add-in and model
 * assemblies and builds a bare container. That container holds in-memory preferences, crash
 * detection and the PptApi over this application, and each test adds any further component it
 * needs. Decks are saved to a per-instance folder under the user's documents folder, which Dispose
 * deletes.
 */
using System;
using System.IO;
using System.Linq;
using CalvaTia.Agenda.Models;
using CalvaTia.Library.Index;
using CalvaTia.Library.Jobs;
using CalvaTia.Library.Models;
using CalvaTia.Library.Publishing;
using CalvaTia.Placeholder.Models;
using CalvaTia.PowerShapes.Models;
using CalvaTia.SaveAndSend.Models;
using CalvaTia.SaveAndSend.PresentationSaver;
using MelmeTor.Application.Analytics;
using MelmeTor.Application.Preferences;
using MelmeTor.Model;
using MelmeTor.Serialization.Xml;
using Microsoft.Office.Core;
using Xunit;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using w = MelmeTor.w;

namespace Tests.CalvaTia
{
    public class LibraryTests : IDisposable
    {
        // Not under the temp folder: the library crawl skips temp, program and app data folders.
        readonly DirectoryInfo dir = Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "LibraryTests_" + Guid.NewGuid().ToString("N")));
        /// <summary>
        /// Created for every test, since xUnit builds a new instance of the class for each test.
        /// </summary>
        readonly PowerPoint.Application app = new PowerPoint.Application();
        readonly Container container = new Container();

        public LibraryTests()
        {
            // The class loader is initialised for both assemblies before the factory creates any
            // of the components below.
            ClassLoader.Instance.Init(typeof(global::CalvaTia.SlideProof).Assembly);
            ClassLoader.Instance.Init(typeof(Container).Assembly);
            container.Components.AddNode(new AppPreferences(container, new PreferencesMemory()));
            container.Components.AddNode(container.Factory.Create<CrashDetection>(container));
            container.Components.AddNode(container.Factory.Create<global::CalvaTia.PptApi.PptApi>(container, app));
        }

        public void Dispose()
        {
            try { dir.Delete(true); } catch (IOException) { }
        }

        PowerPoint.Presentation Deck(string file, params string[] texts)
        {
            var presentation = app.Presentations.Add();
            foreach (var text in texts)
            {
                // Each text becomes the first shape of a new slide on custom layout 2, so Titles
                // reads the texts back in their original order.
                var slide = presentation.Slides.AddSlide(presentation.Slides.Count + 1, presentation.SlideMaster.CustomLayouts[2]);
                slide.Shapes[1].TextFrame.TextRange.Text = text;
            }
            // Saving gives the deck its file name, which the publishing, saving and placeholder
            // code below read from it.
            presentation.SaveAs(Path.Combine(dir.FullName, file));
            return presentation;
        }

        /// <summary>
        /// PartBuilderPresentation.Build less its slide categories: BuilderUtils.Category names the
        /// Agenda's SectionName, whose static WPF converters do not load under Mono.
        /// </summary>
        void Publish(PowerPoint.Presentation deck, DirectoryInfo library)
        {
            // The package is named after the deck without its extension: sales.pptx gives
            // sales.<FILE_SUFFIX> in the library folder.
            var output = new FileInfo(Path.Combine(library.FullName, Path.GetFileNameWithoutExtension(deck.Name) + "." + LibraryPart.FILE_SUFFIX));
            // The working folder is a sibling of the library folder inside the test folder, so the
            // crawl never sees it and Dispose deletes it with the rest.
            var tmp = dir.CreateSubdirectory("publish_" + deck.Name);
            new PresentationSaverDefault().SavePresentationAs(deck, tmp);
            var job = new ExportJobDescription { PartPath = new PartPath(output), Dir = tmp, Prototype = new IndexEntry() };
            var entries = deck.Slides.Cast<PowerPoint.Slide>().Select(slide => new ExportJobSlide(job, slide, IndexEntryType.Slide).Run()).ToArray();
            IndexFile.Save(container, entries, tmp);
            new PartBuilderPresentation(container).Finish(tmp, output);
        }

        [Fact]
        public void LibraryFolderIsIndexedAndFoundBySearchTerm()
        {
            var library = dir.CreateSubdirectory("library");
            var cache = dir.CreateSubdirectory("cache");
            Publish(Deck("sales.pptx", "Quarterly budget", "Team"), library);
            Publish(Deck("travel.pptx", "Holiday plans"), library);

            var parts = new LibraryParts(container, cache.CreateSubdirectory("Parts"));
            // The index runs on a Lucene engine over the cache folder, using IndexEntry's layout
            // and health check, and it is disposed at the end of the block.
            using (var index = new Index(new LuceneEngine(container, cache.CreateSubdirectory("Lucene"), IndexEntry.Layout, IndexEntry.IsHealthy)))
            {
                // A queue that is not started runs the crawl and the install jobs it queues at once.
                var queue = new JobQueue(container, "LibraryFiles");
                queue.Enqueue(new CrawlDirectoryJob(container, queue, new LibraryPath(container, library), library, parts, index));

                // One entry per published slide: two from sales and one from travel.
                Assert.Equal(3, index.All().Count());
                Assert.Equal(new[] { "sales:1" }, index.Find("budget", null).Select(e => e.File + ":" + e.SlideIndex));
                // The lowercase term "holiday" finds the title "Holiday plans", so the search
                // matches regardless of case.
                Assert.Equal(new[] { "travel:1" }, index.Find("holiday", null).Select(e => e.File + ":" + e.SlideIndex));
                // The crawl's directory filter must reject the temp folder, which is why the test
                // folder lives under the documents folder.
                Assert.False(new DirectoryFilter().IsContained(new DirectoryInfo(Path.GetTempPath())));
            }
        }

        static string[] Titles(PowerPoint.Presentation presentation)
        {
            return presentation.Slides.Cast<PowerPoint.Slide>().Select(s => s.Shapes[1].TextFrame.TextRange.Text).ToArray();
        }

        [Fact]
        public void SaveSelectedSlidesWritesOnlyThoseSlides()
        {
            // Six slides with a second section starting at slide 4. Slides 1 to 3 and slide 5 are
            // selected, which leaves out slides 4 and 6.
            var deck = Deck("deck.pptx", "one", "two", "three", "four", "five", "six");
            deck.SectionProperties.AddBeforeSlide(4, "Second");
            deck.Slides.Range(new[] { 1, 2, 3, 5 }).Select();
            var file = Path.Combine(dir.FullName, "copy.pptx");

            // The default name joins the deck's name and the selected slide numbers with w._
            // between them. Consecutive numbers collapse into a range, so 1, 2, 3, 5 becomes "1-3,
            // 5".
            Assert.Equal("deck" + w._ + "subslides 1-3, 5", PresentationSaveUtils.DefaultName(container, container.SelectedSlides()));
            new PresentationSaverPptx(container, file, false).SaveSelectedSlides();

            var copy = app.Presentations.Open(file);
            // Only the selected slides are written, in their original order and without sections,
            // and SaveSelectedSlides leaves the source deck's six slides in place.
            Assert.Equal(new[] { "one", "two", "three", "five" }, Titles(copy));
            Assert.Equal(0, copy.SectionProperties.Count);
            Assert.Equal(6, deck.Slides.Count);
        }

        [Fact]
        public void PlaceholderTextIsUpdated()
        {
            var deck = Deck("Report 7.pptx", "Title");
            var shape = deck.Slides[1].Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 10, 10, 200, 50);
            shape.TextFrame.TextRange.Text = "File {FileName} of {date}yyyy{/date}";

            // Helper.ReplacePlaceholders also asks PlaceholderAgenda, whose Fields hold WPF
            // converters that do not load under Mono: the date and file name placeholders run here.
            foreach (var placeholder in new ITextPlaceholder[] { new PlaceholderFilename(container), new PlaceholderDate(container), new PlaceholderInitials(container) }.Where(p => p.IsContained(shape)))
                placeholder.Replace(shape);

            // The file name placeholder gives the saved name without its extension, "Report 7".
            // The {date}yyyy{/date} field is formatted with yyyy, so it becomes the current year.
            Assert.Equal("File Report 7 of " + DateTime.Now.Year, shape.TextFrame.TextRange.Text);
        }

        [Fact]
        public void RemoveAllTagsClearsPresentationSlideAndShapeTags()
        {
            var deck = Deck("tags.pptx", "Title");
            // The command is looked up in the container only after the Content component has been
            // added and initialised.
            var content = container.Factory.Create<global::CalvaTia.Content.Content>(container);
            container.Components.AddNode(content);
            content.Init();
            deck.Tags.Add("DECK", "1");
            deck.Slides[1].Tags.Add("SLIDE", "2");
            deck.Slides[1].Shapes[1].Tags.Add("SHAPE", "3");

            container.CommandByType<global::CalvaTia.Content.Commands.CommandRemoveAllTags>().Execute(null);

            // Tags were set on all three levels, so this one command must clear the presentation's
            // tags, the slide's tags and the shape's tags.
            Assert.Equal(new[] { 0, 0, 0 }, new[] { deck.Tags.Count, deck.Slides[1].Tags.Count, deck.Slides[1].Shapes[1].Tags.Count });
        }

        [Fact]
        public void PowerShapeStateShowsItsLayerWithBackgroundAndLowerExLayers()
        {
            var shapes = Deck("harvey.pptx", "Title").Slides[1].Shapes;
            var names = new[] { "Back (-1)", "Ring (3ex)", "Ball (3)", "Ball (4)", "Ball (5)" };
            foreach (var name in names)
                shapes.AddShape(MsoAutoShapeType.msoShapeOval, 10, 10, 50, 50).Name = name;
            var group = shapes.Range(names).Group();

            var model = new PowerShapeModel(container, group);
            // The states are Ball (3), Ball (4) and Ball (5), so Count is 3 and Value indexes them
            // from zero: Value 1 shows Ball (4). Beside it stay Back (-1) and Ring (3ex), whose 3
            // is below 4, while Ball (3) and Ball (5) are hidden.
            model.Value = 1;

            Assert.Equal(3, model.Count);
            Assert.Equal(1, model.Value);
            Assert.Equal(new[] { "Back (-1)", "Ring (3ex)", "Ball (4)" },
                group.GroupItems.Cast<PowerPoint.Shape>().Where(s => s.Visible == MsoTriState.msoTrue).Select(s => s.Name));
            // Only values from 0 to Count-1 are accepted, so 3 is out of range.
            Assert.Throws<IndexOutOfRangeException>(() => model.Value = 3);
        }
    

        [Fact]
        public void AgendaSlidesAreKnownByTheirLayoutNames()
        {
            // Agenda entries are built from Sections, whose SectionName (like Fields) holds WPF
            // converters in static fields and does not load under Mono; the agenda update's
            // removal of old agenda slides rests on this rule and runs here.
            var deck = Deck("agenda.pptx", "Intro");
            var layouts = deck.SlideMaster.CustomLayouts;
            foreach (var name in new[] { "agenda", "agenda evvotix_divider", "_OVERVIEW 2", "Part evvotix_divider" })
            {
                // Each new layout is appended to the master, named, and used for exactly one new
                // slide, so slide n+1 carries the nth name.
                var layout = layouts.Add(layouts.Count + 1);
                layout.Name = name;
                deck.Slides.AddSlide(deck.Slides.Count + 1, layout);
            }

            // Slide by slide: the content slide is Undefined, "agenda" and "agenda
            // evvotix_divider" are TOC, and "_OVERVIEW 2" and "Part evvotix_divider" are Divider.
            Assert.Equal(new[] { "Undefined", "TOC", "TOC", "Divider", "Divider" },
                deck.Slides.Cast<PowerPoint.Slide>().Select(s => s.CustomLayout.Name.ToLayoutType().ToString()));
            // Deleting only Divider slides removes the last two and leaves the content slide and
            // both TOC slides. HasAgendaSlides therefore stays true until the call with no
            // argument removes the TOC slides too.
            deck.DeleteAgendaSlides(AgendaSlideType.Divider);
            Assert.Equal(new[] { "Title and Content", "agenda", "agenda evvotix_divider" }, deck.Slides.Cast<PowerPoint.Slide>().Select(s => s.CustomLayout.Name));
            Assert.True(deck.HasAgendaSlides());
            deck.DeleteAgendaSlides();
            Assert.False(deck.HasAgendaSlides());
        }
    }
}
