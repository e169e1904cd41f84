using System.Collections.Generic;
using System.IO;
using System.Linq;
using CalvaTia.Common.Commands;
using CalvaTia.Library.Commands;
using CalvaTia.Library.Index;
using CalvaTia.Library.Interfaces;
using CalvaTia.Library.Jobs;
using CalvaTia.Library.Models;
using CalvaTia.Library.Properties;
using CalvaTia.Library.Publishing;
using MelmeTor.IO;
using MelmeTor.Model;
using MelmeTor.Threading;

namespace CalvaTia.Library
{
    /// <summary>
    /// The slide and shape library: the library paths (folders of packages), the installed parts,
    /// the Lucene index over their entries, and two job queues, one for file work (crawl, install,
    /// uninstall, rebuild) and one for searches.
    /// </summary>
    public partial class Library
    {
        public static readonly string SETTING_LIBRARY = "SettingLibrary";
        public static readonly string SETTING_LIBRARY_ONLINESEARCH = "SettingLibraryOnlineSearch";
        public static readonly string PREFERENCE_LIBRARY_READONLY = "LibraryReadOnly";
        public static readonly string MOTHERSHIP_COULDNT_INSTALL = "MOTHERSHIP_COULDNT_INSTALL";
        public static readonly string MOTHERSHIP_RESOURCES_LOCKED = "MOTHERSHIP_RESOURCES_LOCKED";
        public static readonly string MOTHERSHIP_LIBRARY_TOO_LARGE = "MOTHERSHIP_LIBRARY_TOO_LARGE";

        public Library(Container container) : base(container)
        {
            IsReadOnly = DocFactory.CreatePref(container, PREFERENCE_LIBRARY_READONLY, false);
            IsSearchInProgress = new DocObj<bool>(container, false);
            IndexEntryCommandFactory = new IndexEntryCommandFactory(container);
            ContentProviders = new ContentProviders(container);
            FileJobQueue = new JobQueue(container, "LibraryFiles");
            SearchJobQueue = new JobQueue(container, "LibrarySearch");
        }

        public LibraryPaths Paths { get; private set; }

        public LibraryParts Parts { get; private set; }

        public IIndex Index { get; private set; }

        public JobQueue FileJobQueue { get; private set; }

        public JobQueue SearchJobQueue { get; private set; }

        public ContentProviders ContentProviders { get; private set; }

        public IndexEntryCommandFactory IndexEntryCommandFactory { get; private set; }

        public DocObj<bool> IsReadOnly { get; private set; }

        public DocObj<bool> IsSearchInProgress { get; private set; }

        /// <summary>
        /// The queues run on worker threads unless the thread pool is single-threaded; then every
        /// job runs at once on the thread that queues it.
        /// </summary>
        public bool IsThreadingEnabled
        {
            get { return !Container.ComponentByType<WorkerThreadPool>().SingleThreaded; }
        }

        public global::CalvaTia.Settings.Settings Settings
        {
            get { return Container.ComponentByType<global::CalvaTia.Settings.Settings>(); }
        }

        public global::CalvaTia.WindowManagement.WindowManagement WindowManagement
        {
            get { return Container.ComponentByType<global::CalvaTia.WindowManagement.WindowManagement>(); }
        }

        public IEnumerable<ExtendedLibraryPart> AllExtendedLibraryPaths
        {
            get { return LibraryPaths.ToExtended(Parts.InstalledParts); }
        }

        /// <summary>
        /// Creates the cache folders, reads the installed parts, opens the index, starts the queues
        /// and then checks the paths, rebuilds the index when needed and updates the library.
        /// </summary>
        public override void Init()
        {
            base.Init();
            var folders = new Folders(Container);
            folders.CreateCacheDirectories();
            Parts = new LibraryParts(Container, folders.Parts);
            Parts.Load();
            Index = new global::CalvaTia.Library.Index.Index(new LuceneEngine(Container, folders.Lucene, IndexEntry.Layout, IndexEntry.IsHealthy));
            Paths = new LibraryPaths(Container, true) { Parts = Parts, Index = Index, FileJobQueue = FileJobQueue };
            Paths.Init();
            if (IsThreadingEnabled)
                FileJobQueue.Init(1);
            FileJobQueue.Enqueue(new InitSearchJobQueue(this));
            FileJobQueue.Enqueue(new LoadLibraryPathsJob(this));
            FileJobQueue.Enqueue(new CheckRebuildLuceneIndexJob(this));
            FileJobQueue.Enqueue(new ConditionalLibraryUpdateJob(this));
            InitCommands();
        }

        /// <summary>
        /// The library pane's toggle and type views, the publish pane's toggles and shortcuts, the
        /// folder publish, the online content switch and the new presentation from a template.
        /// </summary>
        public override void InitCommands()
        {
            base.InitCommands();
            Commands.Add(Container.Factory.Create<CommandToggleLibrary>(Container, new MelmeTor.Os.Hotkey(MelmeTor.Os.Modifiers.Alt, MelmeTor.Os.Keys.F12)));
            Commands.Add(Container.Factory.Create<CommandShowLibraryType>(Container, IndexEntryType.Template, new IconId(FilterIcons.xml_images_Filter_Template_7)));
            Commands.Add(Container.Factory.Create<CommandShowLibraryType>(Container, IndexEntryType.TOC, new IconId(TocIcons.ms_res__16_1_icons_Filter_Toc_5)));
            Commands.Add(Container.Factory.Create<CommandTogglePublish>(Container, PublishMode.Presentation));
            Commands.Add(Container.Factory.Create<CommandTogglePublish>(Container, PublishMode.SelectedSlides));
            Commands.Add(Container.Factory.Create<CommandShowOrPublish>(Container, PublishMode.Presentation));
            Commands.Add(Container.Factory.Create<CommandShowOrPublish>(Container, PublishMode.SelectedSlides));
            Commands.Add(Container.Factory.Create<CommandShowPublishType>(Container, typeof(PublishTypeTemplate), new IconId(FilterIcons.xml_images_Filter_Template_7)));
            Commands.Add(Container.Factory.Create<CommandShowPublishType>(Container, typeof(PublishTypeAgenda), new IconId(TocIcons.ms_res__16_1_icons_Filter_Toc_5)));
            Commands.Add(Container.Factory.Create<CommandPublishDirectory>(Container));
            Commands.Add(Container.Factory.Create<CommandToggleOnlineContent>(Container));
            Commands.Add(Container.Factory.Create<CommandNewPresentation>(Container));
        }

        public override void Exit()
        {
            FileJobQueue.Abort();
            SearchJobQueue.Abort();
            if (Paths != null)
                Paths.Exit();
            (Index as System.IDisposable)?.Dispose();
            base.Exit();
        }

        /// <summary>
        /// A changed package is installed again.
        /// </summary>
        public void OnPartChanged(LibraryPart part)
        {
            FileJobQueue.Enqueue(new InstallPartJob(Container, Paths.FindLibraryPath(part.Path.Root), part.Path, Parts, Index));
        }

        /// <summary>
        /// The package file that a changed path stands for.
        /// </summary>
        public FileInfo GetExpectedFile(string path)
        {
            return new FileInfo(path);
        }

        /// <summary>
        /// Loads the item's preview image from its installed part into the item.
        /// </summary>
        public void LoadImage(LibraryItem item)
        {
            var entry = item.Entries.First();
            var file = new PartPath(entry).LocateInstallFile(Container, Parts.Dir, new PreviewFileName(entry).Name);
            if (file.Exists)
                Container.ComponentByType<Cache>().ImageCache.RequestAsync(file, bitmap => item.Image.Value = bitmap);
        }
    }
}
