namespace CalvaTia.Library.Models
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using CalvaTia.Library.Helpers;
    using CalvaTia.Library.Interfaces;
    using CalvaTia.Library.Jobs;
    using MelmeTor;
    using MelmeTor.Application.Localization;
    using MelmeTor.Extensions;
    using MelmeTor.IO;
    using MelmeTor.Model;
    using MelmeTor.Model.Commands;
    using System.IO;

    /// <summary>
    /// This class encapsulates all information that define a library.
    /// (More than one library can be loaded at the same time.)
    /// </summary>
    public partial class LibraryPath : TreeNode, IEquatable<LibraryPath>
    {
        #region primary

        #region Construct

        /// <summary>Initializes a new instance of the <see cref="LibraryPath"/> class.</summary>
        public LibraryPath()
            : this(Container.CreateTestContainer())
        {
        }

        /// <summary>Initializes a new instance of the <see cref="LibraryPath"/> class.</summary>
        public LibraryPath(Container container)
            : base(container)
        {
            Container = container;

            this.Path = new DocObj<string>(container);
            PathConverter = Container.Factory.Create<NetworkPathConverter>(Container);

            this.State = new DocObj<LibraryPathState>(container);
            State.ForceUiThreadOnly = true;
        }

        /// <summary>Initializes a new instance of the <see cref="LibraryPath"/> class.</summary>
        public LibraryPath(Container container, DirectoryInfo root) 
            : this(container)
        {
            // Only the cached directory is set here. Exists stays false, and UpdateDirectoryCache
            // discards this directory while Path is empty.
            this.fDir = root;
        }

        /// <summary>Initializes a new instance of the <see cref="LibraryPath"/> class.</summary>
        public LibraryPath(Container container, LocalizedText name, bool autoStartObserver)
            : this(container)
        {
            this.Name = name;
            this.AutoStartObserver = autoStartObserver;

            // This replaces the Path made by the chained constructor. IsReadOnly and
            // CommandChooseFolder below must be built after it, on its backing store.
            this.Path = this.createPath();

            this.IsReadOnly = new DocObj<bool>(Container, Path.BackingStore.IsReadOnly);
         
            this.CommandChooseFolder = Container.Factory.Create<CommandChooseFolder>(container, this.Path);
        }

        private DocObj<string> createPath()
        {
            var folders = new Folders(Container);
            return folders.CreateLibraryPath(this.Name);
        }

        #endregion

        /// <summary>
        /// Pair each Init with Exit, which detaches this handler and disposes the observer.
        /// </summary>
        public void Init()
        {
            Path.PropertyChanged += onPropertyChanged;
        }

        public void Exit()
        {
            Path.PropertyChanged -= onPropertyChanged;
            // The observer is disposed synchronously so that no watcher outlives Exit.
            Execute.Call(delete_observer, Execute.Mode.Sync);
        }

        private void onPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            IsReadOnly.Value = Path.BackingStore.IsReadOnly;

            // Without a queue, a path change only refreshes IsReadOnly and triggers no reload.
            if (Queue.IsNotNull())
            {
                // Pending jobs are stale once the location changes, so all but those flagged
                // MustAlwaysRun are dropped before the reload is queued.
                Queue.RemoveAll(
                    x => !x.MustAlwaysRun);

                var job = Container.Factory.Create<TransactionJob>(Container);

                // The jobs run as one transaction in this order: reload the library paths, update
                // the library, then rebuild the tree.
                job.AddNode(Container.Factory.Create<LoadLibraryPathsJob>(Container.ComponentByType<Library>()));
                job.AddNode(Container.Factory.Create<UpdateLibraryJob>(Container));
                job.AddNode(Container.Factory.Create<UpdateTreeJob>(Container.ComponentByType<Library>()));

                Queue.Enqueue(job);
            }
        }

        #endregion

        #region path

        /// <summary>The library path</summary>
        public DocObj<string> Path { get; private set; }

        /// <summary>Whether or not this path is read-only</summary>
        public DocObj<bool> IsReadOnly { get; set; }

        /// <summary>Describes the state of this path</summary>
        public DocObj<LibraryPathState> State { get; private set; }

        /// <summary>Is this path set to a non-empty value?</summary>
        public virtual bool HasPath()
        {
            return !string.IsNullOrEmpty(Path.Value);
        }

        /// <summary>Returns whether or not the path is a web path (starts with http:// or www.)</summary>
        /// <returns>True if the path is found to be a web path; false otherwise.</returns>
        public virtual bool IsWebPath()
        {
            return HasPath() 
                && (Path.Value.StartsWith("http://") 
                || Path.Value.StartsWithIgnoreCase("www."));
        }

        /// <summary>
        /// Nested is a separate state, so testing for Online alone excludes nested paths.
        /// </summary>
        public bool IsOnlineAndNotNested()
        {
            return State.Value == LibraryPathState.Online;
        }

        #endregion
        
        #region dir

        private DirectoryInfo fDir;
        private bool fExists;

        /// <summary>Returns the cached directory of this path. 
        /// Use <see cref="LibraryPath.UpdateDirectoryCache"/> to refresh it.</summary>
        /// <returns>The cached directory, or null if none has been determined.</returns>
        public virtual DirectoryInfo Dir()
        {
            return fDir;
        }

        /// <summary>
        /// Returns whether or not the path pointed to an existing directory when the cache was last updated. 
        /// <remarks>Use <see cref="LibraryPath.UpdateDirectoryCache"/> to refresh it.</remarks>
        /// </summary>
        /// <returns>True if the path points to an existing directory; false otherwise.</returns>
        public virtual bool Exists()
        {
            return fExists; 
        }

        /// <summary>
        /// Determine whether or not this library path is valid and update its state.
        /// </summary>
        public void UpdateDirectoryCache()
        {
            // Dir and existence are cleared before probing, so a failed conversion leaves the path
            // Offline with a null Dir rather than stale values.
            this.State.Value = LibraryPathState.Checking;
            this.fDir = null;
            this.fExists = false;

            if (this.HasPath())
            {
                try
                {
                    fDir = this.PathConverter.UnifyDirectory(Path.Value);
                    if (fDir.IsNotNull())
                        fExists = fDir.Exists;
                }
                catch (Exception e)
                {
                    // Errors from converting or probing the path are logged, not rethrown, and the
                    // path then counts as Offline.
                    this.Logger.LogException(e);
                }

                this.State.Value = fExists ? LibraryPathState.Online : LibraryPathState.Offline;
            }
            else
            {
                this.State.Value = LibraryPathState.None;
            }

            // The observer is rebuilt on every refresh; for a path that is not Online it is only
            // removed.
            if (AutoStartObserver)
                startObserver();
        }

        private void startObserver()
        {
            // The previous observer is disposed first, so at most one watches this path.
            delete_observer();

            // Empty, offline and nested paths get no observer.
            if (IsOnlineAndNotNested())
                Observer = new PathObserver(Container, Container.ComponentByType<Library>(), this);
        }

        private void delete_observer()
        {
            if (Observer.IsNotNull())
            {
                Observer.Dispose();
                Observer = null;
            }
        }

        public static void UpdateNestedStates(IEnumerable<LibraryPath> paths)
        {
            // Paths already marked Nested are first reset to Online so nesting is worked out
            // afresh; otherwise a path whose outer folder was removed would stay Nested.
            var x = from p in paths where p.State.Value == LibraryPathState.Nested select p;
            foreach (var p in x)
                p.State.Value = LibraryPathState.Online;

            // Each pair that JoinSelf builds from the online paths is tested both ways. The inner
            // folder becomes Nested if it exists, and the outer one stays Online.
            var y = paths.Where(p => p.State.Value == LibraryPathState.Online)
                    .JoinSelf((a, b) => new Box<LibraryPath, LibraryPath>(a, b)); 
                
            foreach (var p in y)
            {
                var a = p.Item1.Dir();
                var b = p.Item2.Dir();

                if (b.Exists && a.Contains(b, true))
                    p.Item2.State.Value = LibraryPathState.Nested;
                else if (a.Exists && b.Contains(a, true))
                    p.Item1.State.Value = LibraryPathState.Nested;
            }
        }

        #endregion

        #region additional attributes

        /// <summary>Holds the human-readable library path name</summary>
        public LocalizedText Name { get; set; }

        public PathObserver Observer { get; private set; }
        public bool AutoStartObserver { get; set; }

        /// <summary>Holds the library path index</summary>
        public IIndex Index { get; set; }

        /// <summary>Holds the library path structure</summary>
        public LibraryParts Parts { get; set; }
        
        public JobQueue Queue { get; set; }
        
        public NetworkPathConverter PathConverter { get; set; }

        public CommandBase CommandChooseFolder { get; private set; }

        /// <summary>Returns the human-readable description of the library path</summary>
        public override string ToString()
        {
            return Path.Value;
        }

        public override int GetHashCode()
        {
            return Path.GetHashCode() ^ Name.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as LibraryPath);
        }

        public bool Equals(LibraryPath other)
        {
            // Equality needs the same runtime type, name and path string. The string comparison is
            // ordinal, so "C:\Lib" and "c:\lib" differ.
            return other.IsNotNull()
                && this.GetType() == other.GetType()
                && this.Name.Equals(other.Name)
                && this.Path.Value.Equals(other.Path.Value);
        }

        #endregion
    }
}
