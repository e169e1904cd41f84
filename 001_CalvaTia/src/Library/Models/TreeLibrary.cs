/*
 * Represents a library as the root node of a directory tree, taking its display name and directory
 * from a LibraryPath. Every constructor subscribes to the library state's PropertyChangedInit
 * event, and Exit removes that handler. When the state changes, UpdateNode resolves Path from
 * LibraryPath.Dir() and then runs the base refresh. CreateFilter builds a FilterNode rooted at
 * that resolved Path. Equality and hashing depend only on LibraryPath and the exact runtime type.
 */
using System;
using System.IO;
using System.ComponentModel;
using MelmeTor;
using MelmeTor.Model;
using CalvaTia.Library.Index;
using Container = MelmeTor.Model.Container;

namespace CalvaTia.Library.Models
{
    public partial class TreeLibrary : TreeDirectory, IEquatable<TreeLibrary>
    {
        // ==========================================================
        // フィールド
        // ==========================================================

        private LibraryPath _libraryPath;

        // ==========================================================
        // プロパティ
        // ==========================================================

        public LibraryPath LibraryPath { get { return _libraryPath; } set { _libraryPath = value; } }

        /// <summary>
        /// The name comes from the library path's own Name, not from the resolved directory.
        /// </summary>
        public override string Name { get { return LibraryPath.Name.ToString(); } }

        // ==========================================================
        // コンストラクタ
        // ==========================================================

        public TreeLibrary(Container container, LibraryPath libraryPath) : this(container, libraryPath, false) { }
        
        /// <summary>
        /// Null is passed as the base path because Path is only filled in later by UpdateNode from
        /// LibraryPath.
        /// </summary>
        public TreeLibrary(Container container, LibraryPath libraryPath, bool isShowingAllFiles) : base(container, null, isShowingAllFiles)
        {
            LibraryPath = libraryPath;
            // Every overload chains through here, so each instance subscribes exactly once and
            // stays subscribed until Exit is called.
            LibraryPath.State.PropertyChangedInit += new PropertyChangedEventHandler(OnStatePropertyChanged);
            IsExpanded.Value = true;
        }

        public TreeLibrary(Container container, LibraryPath libraryPath, bool isShowAllFiles, bool isExpanded) : this(container, libraryPath, isShowAllFiles)
        {
            // This runs after the chained constructor, so it replaces the default expanded state
            // of true.
            IsExpanded.Value = isExpanded;
        }

        // ==========================================================
        // 終了
        // ==========================================================

        public void Exit()
        {
            // A new delegate can be removed here because delegates with the same target and method
            // compare equal.
            LibraryPath.State.PropertyChangedInit -= new PropertyChangedEventHandler(OnStatePropertyChanged);
        }

        // ==========================================================
        // ライブラリの状態が変更されたらノードを更新する。
        // ==========================================================

        void OnStatePropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            UpdateNode();
        }

        // ==========================================================
        // オーバーライド
        // ==========================================================

        public override FilterBase CreateFilter()
        {
            // Returns null while no directory has been resolved, for example before the first
            // UpdateNode.
            if (Utils.IsNotNull(Path))
            {
                var f = new FilterNode(Container);
                f.AddRoot(Path.FullName);
                return f;
            }
            else
            {
                return null;
            }
        }

        // ==========================================================
        // 更新のオーバーライド
        // ==========================================================

        public override void UpdateNode()
        {
            if (Utils.IsNotNull(LibraryPath))
            {
                // Path is refreshed before the base update so the base works on the current
                // directory; a null LibraryPath leaves the previous Path in place.
                Path = LibraryPath.Dir();
            }
            base.UpdateNode();
        }

        // ==========================================================
        // インターフェイス
        // ==========================================================

        // === GetHashCode === //

        public override int GetHashCode()
        {
            return LibraryPath.GetHashCode();
        }

        // === Equals === //

        public override bool Equals(object obj)
        {
            return Equals(obj as TreeLibrary);
        }

        public bool Equals(TreeLibrary other)
        {
            // The GetType check keeps a subclass from equalling a plain TreeLibrary with the same
            // path.
            return Utils.IsNotNull(other) && GetType() == other.GetType() && LibraryPath.Equals(other.LibraryPath);
        }
    }
}
