/*
 * Keeps a library in step with a folder tree on disk by watching it, subdirectories included, and
 * turning file events into updates to library parts or a queued library update job. The
 * constructor sets up the two directory filters, the watched path and the watcher, then turns
 * events on last, so no handler runs before its state exists. Create, change and rename events
 * pass through IsDirectoryOfInterest and IsFileOfInterest. Delete events go straight to the parts
 * found for the path. A repeating timer, built by InitTimer, also queues an update when the file
 * job queue is idle. Dispose stops the watcher and the timer.
 */
using System.IO;
using System.Linq;

namespace CalvaTia.Library.Models
{
    using System;
    using System.Windows.Forms;
    using Jobs;
    using MelmeTor;
    using MelmeTor.Application.Preferences;
    using MelmeTor.IO;
    using MelmeTor.Model;
    using MelmeTor.Patterns.Filtering;
    using MelmeTor.Threading;

    public partial class PathObserver : ModelBase, IDisposable
    {
        /// <summary>
        /// Used by IsFileOfInterest only when mustExist is false; directoryFilterMustExist is used
        /// when it is true.
        /// </summary>
        private IFilter<DirectoryInfo> directoryFilter;
        private IFilter<DirectoryInfo> directoryFilterMustExist;
        private LibraryPath path;
        private Library library;
        private FileSystemWatcher fileSystemWatcher;
        /// <summary>
        /// Stays null until InitTimer's delegate runs on the UI thread, so Dispose checks it for
        /// null.
        /// </summary>
        private Timer timer;

        /// <summary>
        /// Leaves the filters, path, library and watcher unset. Handlers and filter checks that
        /// read them need the other constructor or the properties set first.
        /// </summary>
        public PathObserver(Container container) : base(container)
        {
        }

        public PathObserver(
            Container container, Library library,
            LibraryPath path)
            : base(container)
        {
            this.DirectoryFilter = new DirectoryFilter(false);
            this.DirectoryFilterMustExist = new DirectoryFilter(true);
            this.Library = library;
            this.Path = path;
            this.fileSystemWatcher = new FileSystemWatcher();
            this.Logger.Debug("Observing path " + path.Dir().FullName);
            this.Logger.Debug(
                "Buffer Size = {0} kB", this.fileSystemWatcher.InternalBufferSize/1024);
            this.Logger.Debug("Filter = {0}", this.fileSystemWatcher.NotifyFilter);
            // The path is read from the same LibraryPath that was just logged, so the log shows
            // what is watched.
            this.fileSystemWatcher.Path = path.Dir().FullName;
            this.fileSystemWatcher.IncludeSubdirectories = true;
            this.fileSystemWatcher.Changed += this.OnChanged;
            this.fileSystemWatcher.Created += this.OnCreated;
            this.fileSystemWatcher.Deleted += this.OnDeleted;
            this.fileSystemWatcher.Renamed += this.OnRenamed;
            this.fileSystemWatcher.Error += this.OnError;
            // Set after every handler is attached, so no event is raised before the handlers are
            // in place.
            this.fileSystemWatcher.EnableRaisingEvents = true;
        }

        /// <summary>
        /// Preference key read by CreateTimerTimespan for the timer interval in minutes.
        /// </summary>
        public static readonly string PREFERENCE_TIMER_INTERVAL = "timerInterval";

        ~PathObserver()
        {
            // Passes false, and the false branch of Dispose(bool) does nothing, so finalization
            // releases nothing here.
            this.Dispose(false);
        }


        public void Dispose()
        {
            this.Dispose(true);

            // Dispose(true) has already released the watcher and timer, so the finalizer is not
            // needed.
            GC.SuppressFinalize(this);
        }

        // Dispose(bool disposing) executes in two distinct scenarios.
        // If disposing equals true, the method has been called directly
        // or indirectly by a user's code. Managed and unmanaged resources
        // can be disposed.
        // If disposing equals false, the method has been called by the
        // runtime from inside the finalizer and you should not reference
        // other objects. Only unmanaged resources can be disposed.
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.Logger.Debug("Disposing PathObserver.");
                if (this.fileSystemWatcher != null)
                {
                    // Events are turned off before the handlers are detached, so no new event is
                    // raised into a half-torn-down object.
                    this.fileSystemWatcher.EnableRaisingEvents = false;
                    this.fileSystemWatcher.Changed -= this.OnChanged;
                    this.fileSystemWatcher.Created -= this.OnCreated;
                    this.fileSystemWatcher.Deleted -= this.OnDeleted;
                    this.fileSystemWatcher.Renamed -= this.OnRenamed;
                    this.fileSystemWatcher.Error -= this.OnError;
                    this.fileSystemWatcher.Dispose();
                    // Nulling the field makes a second Dispose call skip this block.
                    this.fileSystemWatcher = null;
                }
                if (this.timer != null)
                {
                    this.timer.Stop();
                    this.timer.Dispose();
                    this.timer = null;
                }
            }
        }

        public IFilter<DirectoryInfo> DirectoryFilter
        {
            get { return this.directoryFilter; }
            set { this.directoryFilter = value; }
        }

        public IFilter<DirectoryInfo> DirectoryFilterMustExist
        {
            get { return this.directoryFilterMustExist; }
            set { this.directoryFilterMustExist = value; }
        }

        public LibraryPath Path
        {
            get { return this.path; }
            set { this.path = value; }
        }

        public Library Library
        {
            get { return this.library; }
            set { this.library = value; }
        }

        public void OnError(object sender, ErrorEventArgs e)
        {
            Execute.Call(
                delegate
                {
                    this.Logger.Debug("--- WatcherError ---");
                    this.Logger.Debug("e = " + e);
                });
        }

        public void OnDeleted(object sender, FileSystemEventArgs e)
        {
            Execute.Call(
                delegate
                {
                    this.Logger.Debug("---------");
                    // A deleted directory or file may match several parts. Each one found for the
                    // path is marked missing.
                    foreach (ExtendedLibraryPart libraryPart in
                        LibraryPaths.ToExtended(
                            LibraryPaths.GetPartsForPath(e.FullPath, this.library)))
                    {
                        this.SetPartMissing(libraryPart);
                    }
                });
        }

        public void OnCreated(object sender, FileSystemEventArgs e)
        {
            Execute.Call(
                delegate
                {
                    this.Logger.Debug("+++++++++");
                    // Tests the directory holding the new item, not the item itself. A missing
                    // directory, or one under "Temporary Internet Files", ends handling here.
                    if (!this.IsDirectoryOfInterest(new FileInfo(e.FullPath).DirectoryName, true))
                    {
                        return;
                    }
                    this.Logger.Debug(
                        "Observing path " + this.path.Dir().FullName + " ... created " + e.FullPath);
                    if (this.IsFileOfInterest(new FileInfo(e.FullPath), true))
                    {
                        this.Logger.Debug("file is of interest");
                        // Does not touch parts directly. It queues one library update job, and
                        // WriteLibrary skips this if such a job is already queued.
                        this.WriteLibrary();
                        return;
                    }
                    this.Logger.Debug("file creation wasn't relevant");
                });
        }

        public void OnChanged(object sender, FileSystemEventArgs e)
        {
            Execute.Call(
                delegate
                {
                    this.Logger.Debug("~~~~~~~~~");

                    // Passes mustExist true, so a changed file that has become unreadable, or
                    // whose directory fails the must-exist filter, is ignored.
                    if (!this.IsFileOfInterest(new FileInfo(e.FullPath), true))
                    {
                        return;
                    }
                    ExtendedLibraryPart[] toExtended =
                        LibraryPaths.ToExtended(
                            LibraryPaths.GetPartsForPath(e.FullPath, this.library));
                    if (toExtended.Length == 0)
                    {
                        this.Logger.Debug("This file wasn't added to the library");
                        return;
                    }
                    foreach (ExtendedLibraryPart libraryPart in toExtended)
                    {
                        this.Logger.Debug("Observing path " + libraryPart.Path.Dir().FullName);
                        // Refresh comes before OnPartChanged, so the library is told about the
                        // part once it holds the new file state.
                        libraryPart.Part.Refresh();
                        this.Library.OnPartChanged(libraryPart.Part);
                    }
                });
        }

        public void OnRenamed(object sender, RenamedEventArgs e)
        {
            Execute.Call(
                delegate
                {
                    this.Logger.Debug("<<<<<<<<<<");
                    // Finds the part whose files include the file the library expects for the old
                    // path. This decides whether the rename moves a known part or only brings in a
                    // new file.
                    ExtendedLibraryPart libraryPartOld =
                        this.Library.AllExtendedLibraryPaths
                            .FirstOrDefault(a => a.Part.HasFile(this.Library.GetExpectedFile(
                                e.OldFullPath)));
                    if (libraryPartOld == null)
                    {
                        this.Logger.Debug(
                            "No library part exists with the old path, assuming created");
                        // The new path is passed as the event name with an empty directory, and
                        // OnCreated then runs its usual filters on it.
                        this.OnCreated(
                            sender, new FileSystemEventArgs(
                                WatcherChangeTypes.Created, string.Empty, e.FullPath));
                        return;
                    }
                    // Delete comes before create: the old part is marked missing first, and then
                    // the new path may queue a library update.
                    this.OnDeleted(
                        sender, new FileSystemEventArgs(
                            WatcherChangeTypes.Deleted, string.Empty, e.OldFullPath));
                    this.OnCreated(
                        sender, new FileSystemEventArgs(
                            WatcherChangeTypes.Created, string.Empty, e.FullPath));
                });
        }

        public void OnTimer()
        {
            Execute.Call(
                delegate
                {
                    // Only an inactive queue gets a new job here. WriteLibrary instead looks for a
                    // queued UpdateLibraryJob.
                    if (!this.Library.FileJobQueue.IsActive.Value)
                    {
                        // With a metered web path in the library, timer ticks never queue an
                        // update.
                        if (LibraryPaths.HasMeteredWebPaths(this.Library))
                        {
                            this.Logger.Debug(
                                "Library has metered web path; ignoring {0}", "onTimer");
                            return;
                        }
                        this.Logger.Debug("Library change detected by {0}", "onTimer");
                        this.Library.FileJobQueue.Enqueue(new UpdateLibraryJob(this.Library.Container));
                        return;
                    }
                    this.Logger.Debug("Library update is already scheduled by {0}", "onTimer");
                });
        }

        public bool IsFileOfInterest(FileInfo file, bool mustExist)
        {
            // Cheapest test first. A file whose extension does not end with FILE_SUFFIX is
            // rejected before any disk or filter check.
            if (!file.Extension.EndsWith(LibraryPart.FILE_SUFFIX))
            {
                return false;
            }
            if (FileUtils.IsLockFile(file))
            {
                return false;
            }
            // With mustExist true, both the must-exist filter and a readability test must pass.
            // With false, only the plain DirectoryFilter is checked.
            if (mustExist)
            {
                if (!this.DirectoryFilterMustExist.IsContained(file.Directory))
                {
                    return false;
                }
                if (!FileUtils.IsReadable(file))
                {
                    return false;
                }
            }
            else if (!this.DirectoryFilter.IsContained(file.Directory))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Works on the path string. Disk is touched only when mustExist is true. The "Temporary
        /// Internet Files" test is a substring match anywhere in the path.
        /// </summary>
        public bool IsDirectoryOfInterest(string path, bool mustExist)
        {
            if (mustExist && !Directory.Exists(path))
            {
                return false;
            }
            if (path.Contains("Temporary Internet Files"))
            {
                return false;
            }
            return true;
        }

        private void WriteLibrary()
        {
            // Avoids duplicate UpdateLibraryJob entries when many files are created in a burst.
            // One queued job covers them all.
            if (this.Library.FileJobQueue.Contains(a => a is UpdateLibraryJob))
            {
                this.Logger.Debug("Library update already scheduled by writeLibrary");
                return;
            }
            this.Logger.Debug("Library change detected by writeLibrary");
            this.Library.FileJobQueue.Enqueue(new UpdateLibraryJob(this.Library.Container));
        }

        private void InitTimer()
        {
            this.Logger.Debug("InitTimer");
            // The timer is created inside the UI-thread delegate. An exception there goes to the
            // logger, and this.timer stays null.
            Container.ComponentByType<WorkerThreadPool>().RunInUiThread(
                delegate { this.timer = TimerUtils.Repeat(this.CreateTimerTimespan(), this.OnTimer); },
                delegate(Exception a) { this.Logger.LogException(a); }, false,
                string.Format("{0}|{1}", "onTimer", "showOverlay"));
        }

        /// <summary>
        /// Reads the interval as whole minutes, with 5 as the default. With no stored preference
        /// the timer repeats every 5 minutes, and a stored 10 gives 10 minutes.
        /// </summary>
        public TimeSpan CreateTimerTimespan()
        {
            return TimeSpan.FromMinutes(this.Library.Container
                .ComponentByType<AppPreferences>()
                .Get(PREFERENCE_TIMER_INTERVAL, 5));
        }
    }
}
