/*
 * Builds the tree of library folders used to pick where a presentation is published, and keeps a
 * publish target path in step with that tree. The target can be set in three ways: by selecting a
 * node, by editing the file name, or by expanding toward the open presentation. All three go
 * through UpdatePublishPath, which appends the library part suffix. Each change of PublishPath
 * recomputes PublishDisplayPath. Expansion walks down recursively, and it continues later when
 * child nodes arrive through tree messages. IsUpdateInProgress is cleared once the target
 * directory is reached and selected.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Common.Models;
using CalvaTia.PptApi.Extensions;
using CalvaTia.WindowManagement.Models;
using MelmeTor;
using MelmeTor.IO;
using MelmeTor.Extensions;
using MelmeTor.Model;
using CalvaTia.Common.Extensions;
using Container = MelmeTor.Model.Container;
using Resources = CalvaTia.Library.Properties.LibraryResources;

namespace CalvaTia.Library.Models
{
    public class FileTreeRoot : TreeRoot
    {
        public FileTreeRoot(Container container) : base(container)
        {
            // Passed on to every TreeLibrary that UpdateChildren creates.
            IsShowingAllFiles = true;
            PublishPath = new DocObj<PartPath>(Container);
            PublishFileName = new DocObj<string>(Container, string.Empty);
            PublishDisplayPath = new DocObj<string>(Container);
            PublishDisplayPath = new DocObj<string>(Container);
            IsUpdateInProgress = new DocObj<bool>(Container, false);

            // Selecting a node rewrites the publish path from that node's directory and the
            // current file name.
            SelectedNode.PropertyChangedInit += OnSelectedNodeChangedInit;
            MessageReceived += OnTreeMessageReceived;

            // Every change of the publish path refreshes the display text, so the two cannot drift
            // apart.
            PublishPath.PropertyChangedInit += (sender, args) =>
                                                   {
                                                       PublishDisplayPath.Value = CreatePublishDisplayPath();
                                                   };

            // Renaming keeps the current folder: the split components of the existing path are
            // joined again with the new name, under the same root. If SplitPath yields A and B and
            // the name is Deck, the file passed on is A\B\Deck.
            PublishFileName.PropertyChanged += (sender, args) =>
                                                {
                                                    // Before any path exists, a new name is only stored,
                                                    // and it is used at the next node selection.
                                                    if (Utils.IsNotNull(PublishPath.Value))
                                                    {
                                                        UpdatePublishPath(PublishPath.Value.Root,
                                                                          System.IO.Path.Combine(
                                                                              System.IO.Path.Combine(
                                                                                  PublishPath.Value.SplitPath()),
                                                                              PublishFileName.Value));
                                                    }
                                                };
        }

        #region Properties

        public DocObj<PartPath> PublishPath { get; set; }
        public DocObj<string> PublishFileName { get; set; }

        /// <summary>
        /// Requires PublishPath to hold a value. ExpandNode compares tree directories against this
        /// directory.
        /// </summary>
        public virtual DirectoryInfo PublishDirectory
        {
            get { return PublishPath.Value.LocateSourceFile().Directory; }
        }

        public virtual FileInfo PublishFileInfo
        {
            get 
            {
                // The same located source file, with its extension replaced by the library part
                // suffix.
                return PublishPath.Value.LocateSourceFile().ToDifferentExtension(LibraryPart.FILE_SUFFIX);
            }
        }

        public DocObj<string> PublishDisplayPath { get; set; }
        public DocObj<bool> IsUpdateInProgress { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Rebuilds the top level from scratch, with one TreeLibrary per configured library path. A
        /// path is kept only if it is non-empty, online and not nested in another; all others are
        /// skipped.
        /// </summary>
        public void UpdateChildren()
        {
            Children.Clear();
            AddNodeRange(
                Container.ComponentByType<Library>().Paths.ChildrenOfType<LibraryPath>().Where(
                    a => !string.IsNullOrEmpty(a.Path.Value) && a.IsOnlineAndNotNested()).Select(
                        a => new TreeLibrary(Container, a, IsShowingAllFiles, false)));
        }

        /// <summary>
        /// Finds the library whose comparison string occurs in the open presentation's full name.
        /// If there is none, it uses the first library and treats the presentation as lying at that
        /// library's root. It throws InvalidOperationException when the tree has no libraries.
        /// </summary>
        public virtual void ExpandCurrentPresentation()
        {
            // Container must be a WindowContext here.
            var presentation = (Container as WindowContext).Presentation;
            var presentationFullName = presentation.UnifiedFullName(Container);

            var libraryRoot = ChildrenOfType<TreeLibrary>().FirstOrDefault(a => presentationFullName.Contains(a.ComparisonString()));
            if (Utils.IsNull(libraryRoot))
            {
                Logger.Debug(string.Format(Resources.FileTreeRoot.ExpandCurrentPresentation_Begin, presentationFullName));
                libraryRoot = ChildrenOfType<TreeLibrary>().FirstOrDefault();
                ThrowUtils.ThrowIfNull<InvalidOperationException>(libraryRoot, Resources.FileTreeRoot.ExpandCurrentPresentation_TreeEmpty);
                // For example, Deck.pptx outside every library, with the first library at C:\Lib,
                // becomes C:\Lib\Deck.pptx. The extension is stripped below.
                presentationFullName = System.IO.Path.Combine(libraryRoot.Path.FullName, presentation.Name);
            }

            // The PowerPoint extension has to go because UpdatePublishPath rejects file names that
            // still carry one.
            UpdatePublishPath(libraryRoot.Path.FullName, presentationFullName.PathWithoutPptExtensions());
            ExpandNode(libraryRoot);
        }

        /// <summary>
        /// Marks dir as expanded and recurses into the child directory that contains
        /// PublishDirectory. When no child matches, dir is the target if it equals the last path
        /// component or the path has none. The target is selected and collapsed, and the update
        /// flag is cleared. Children that are not loaded yet are handled later by
        /// OnTreeMessageReceived.
        /// </summary>
        public virtual void ExpandNode(TreeDirectory dir)
        {
            dir.IsExpanded.Value = true;
            var childNode = dir.ChildrenOfType<TreeDirectory>().FirstOrDefault(n => (n.Path as DirectoryInfo).Contains(PublishDirectory, true));
            if (Utils.IsNotNull(childNode))
            {
                ExpandNode(childNode);
            }
            else
            {
                var pathComponents = PublishPath.Value.SplitPath();
                if (pathComponents.IsEmpty() || dir.Name == pathComponents.Last())
                {
                    IsUpdateInProgress.Value = false;
                    dir.IsSelected.Value = true;
                    dir.IsExpanded.Value = false;
                }
            }
        }

        /// <summary>
        /// Resumes expansion as children arrive. On a node-added message from a directory, it
        /// expands the first collapsed child that contains PublishDirectory. The collapsed check
        /// stops a subtree from being walked again for each added sibling.
        /// </summary>
        public virtual void OnTreeMessageReceived(object sender, TreeNodeMessage e)
        {
            if (Utils.IsNotNull(PublishPath.Value))
            {
                if (Utils.IsNotNull(e as TreeNodeAddedMessage))
                {
                    var parent = e.Sender as TreeDirectory;
                    if (Utils.IsNotNull(parent))
                    {
                        var expandChild = parent.ChildrenOfType<TreeDirectory>().FirstOrDefault(
                                a => (a.Path as DirectoryInfo).Contains(PublishDirectory, true) && !a.IsExpanded.Value);

                        if (Utils.IsNotNull(expandChild))
                        {
                            ExpandNode(expandChild);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The selected node's absolute path is joined with the file name, so Path.Combine inside
        /// UpdatePublishPath keeps that absolute file rather than prefixing the root again.
        /// </summary>
        public virtual void OnSelectedNodeChangedInit(object sender, PropertyChangedEventArgs e)
        {
            if (Utils.IsNotNull(SelectedNode.Value))
            {
                var libraryRoot = LibraryRoot();
                UpdatePublishPath(libraryRoot.Path.FullName,
                                                  System.IO.Path.Combine(SelectedNode.Value.Path.FullName,
                                                               PublishFileName.Value));
            }
        }

        /// <summary>
        /// Returns the library enclosing the selection, or the first library when the selection has
        /// none or that library lacks a path. Requires a selected node, and yields null on an empty
        /// tree.
        /// </summary>
        public TreeLibrary LibraryRoot()
        {
            var libraryRoot = SelectedNode.Value.ThisOrParentOfType<TreeLibrary>();
            if (Utils.IsNull(libraryRoot) || Utils.IsNull(libraryRoot.Path))
            {
                libraryRoot = ChildrenOfType<TreeLibrary>().FirstOrDefault();
            }
            return libraryRoot;
        }


        /// <summary>
        /// Throws ArgumentException if the file still ends in a PowerPoint extension. For example,
        /// C:\Lib and Sales\Deck give the part C:\Lib\Sales\Deck plus the suffix, rooted at C:\Lib.
        /// </summary>
        public virtual void UpdatePublishPath(string directory, string file)
        {
            ThrowUtils.ThrowIfTrue<ArgumentException>(file.EndsWithPptExtensions(), Resources.FileBrowser.PublishErrorFileWithPptxExtension);
            PublishPath.Value = new PartPath(new DirectoryInfo(directory),
                                         new FileInfo(System.IO.Path.Combine(directory, file)).AddExtension(
                                             LibraryPart.FILE_SUFFIX));
        }

        /// <summary>
        /// The root comes from the selection's library first, and otherwise from the publish path.
        /// The text names the library by its configured name, followed by the path components and
        /// the part name. It is empty when there is no root.
        /// </summary>
        public virtual string CreatePublishDisplayPath()
        {
            string displayPath = string.Empty;
            var rootPath = string.Empty;

            if (Utils.IsNotNull(SelectedNode.Value))
            {
                rootPath = LibraryRoot().Path.FullName;
            }
            else if (Utils.IsNotNull(PublishPath.Value))
            {
                rootPath = PublishPath.Value.Root;
            }

            if (!string.IsNullOrEmpty(rootPath))
            {
                var path = Container.ComponentByType<Library>().Paths.FindLibraryPath(rootPath);
                displayPath = System.IO.Path.Combine(path.Name.ToString(), 
                        System.IO.Path.Combine(PublishPath.Value.SplitPath()), 
                                      PublishPath.Value.Name);
            }

            return displayPath;
        }

        #endregion
    }
}
