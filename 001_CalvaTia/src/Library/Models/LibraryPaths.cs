/*
 * Holds the library's root folders as LibraryPath children: three standard localized paths plus
 * custom ones read from preference keys that start with a fixed prefix. The owner assigns Parts,
 * Index and FileJobQueue first. Init then hands these to every path and starts it, and Exit stops
 * each path and empties the node. Other members query the children, for example to find which path
 * contains a folder, and build crawl jobs for online paths.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using CalvaTia.Library.Interfaces;
using CalvaTia.Library.Jobs;
using CalvaTia.Library.Models;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Application.Preferences;
using MelmeTor.Extensions;
using MelmeTor.IO;
using MelmeTor.Logging;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.Serialization;
using MelmeTor.Web;


namespace CalvaTia.Library.Models {
    public partial class LibraryPaths : TreeNode {
        private LibraryParts parts;
        private IIndex index;
        private JobQueue fileJobQueue;

        /// <summary>
        /// With createPaths false the node starts with no children; otherwise the standard paths
        /// are added before the sorted custom ones.
        /// </summary>
        public LibraryPaths(Container container, bool createPaths) : base(container) {
            if (createPaths) {
                AddStandardPaths();
                AddCustomPaths();
            }
        }

        public static readonly LocalizedText LIBRARY_PRIVATE = new LocalizedText("0:20:21:38:library.private");
        public static readonly LocalizedText LIBRARY_TEAM = new LocalizedText("0:20:25:12:library.team");
        public static readonly LocalizedText LIBRARY_COMPANY = new LocalizedText("0:20:14:00:library.company");

        public static readonly LocalizedText[] PATHS = {
            LIBRARY_PRIVATE,
            LIBRARY_TEAM,
            LIBRARY_COMPANY
        };

        public void AddStandardPaths() {
            AddNodeRange(PATHS.Select(a => new LibraryPath(Container, a, true)));
        }

        public void AddCustomPaths() {
            // A key equal to a standard path's key is skipped so it does not appear twice. Each
            // remaining key becomes the text's key, and its display text is the key passed through
            // StripBegin with the same prefix.
            AddNodeRange(Container.ComponentByType<AppPreferences>().Keys.
                Where(k => k.StartsWithIgnoreCase("0:20:21:12") && PATHS.None(a => a.Key.Equals(k))).
                OrderBy(k => k).Select(a => new LibraryPath(Container, new UnlocalizedText(a, a.StripBegin("0:20:21:12")), true)));
        }

        public LibraryParts Parts {
            set { parts = value; }
            get { return parts; }
        }

        public IIndex Index {
            set { index = value; }
            get { return index; }
        }

        public JobQueue FileJobQueue {
            set { fileJobQueue = value; }
            get { return fileJobQueue; }
        }

        public void CreateLibraryPathsIfNeeded() {
            Execute.Call(() => {
                DirectoryInfo dir = new Folders(Container).DefaultLibraryPath();
                // The default folder is created only when some configured path contains it, and
                // the call runs synchronously so the folder exists before the method returns.
                if (ChildrenOfType<LibraryPath>().Any(a => a.Contains(dir))) {
                    FileUtils.CreateIfNotExists(dir);
                }
            }, Execute.Mode.Sync);
        }

        public void Init() {
            using (new LogScope(Logger, "Init()")) {
                foreach (LibraryPath path in ChildrenOfType<LibraryPath>()) {
                    path.Parts = Parts;
                    path.Index = Index;
                    path.Queue = FileJobQueue;
                    path.Init();
                }
            }
        }

        public void Exit() {
            using (new LogScope(Logger, "Exit()")) {
                foreach (LibraryPath path in ChildrenOfType<LibraryPath>()) {
                    path.Exit();
                }
                // Children are removed only after every path has exited.
                ClearNode();
            }
        }

        public virtual LibraryPath FindLibraryPath(string name) {
            LibraryPath path = null;
            try {
                DirectoryInfo dir = new DirectoryInfo(name);
                path = ChildrenOfType<LibraryPath>().FirstOrDefault(a => a.Contains(dir));
            }
            catch (Exception e) {
                // An invalid folder name makes the DirectoryInfo constructor throw; the error is
                // logged and null is returned, just as when no path contains the folder.
                Logger.LogException(e);
            }
            return path;
        }

        public virtual bool HasOnlinePaths() {
            return ChildrenOfType<LibraryPath>().Where(a => a.HasPath()).Any();
        }

        public virtual IEnumerable<IJob> CreateCrawlJobs() {
            // ToArray builds the jobs once: one per path that is online and not nested, each
            // crawling that path's directory.
            return ChildrenOfType<LibraryPath>().Where(a => a.IsOnlineAndNotNested()).Select(a => new CrawlDirectoryJob(Container, FileJobQueue, a, a.Dir(), Parts, Index)).ToArray();
        }

        public static bool HasMeteredWebPaths(Library library) {
            // The network check runs only when at least one web path exists, because &&
            // short-circuits.
            return library.Paths.ChildrenOfType<LibraryPath>().Any(a => a.IsWebPath()) && library.Container.Factory.Create<NetworkConnections>().IsMetered();
        }
    }
}
