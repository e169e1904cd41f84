using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CalvaTia.Library.Index;
using CalvaTia.Library.Interfaces;
using CalvaTia.Library.Jobs;
using MelmeTor.Application.Deployment;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Threading;

namespace CalvaTia.Library.Models
{
    /// <summary>
    /// The installed library parts: one LibraryPart child per package unpacked under Dir (one
    /// folder per part, named by the hash of its ID, holding the index file, the presentation and
    /// the previews).
    /// </summary>
    public class LibraryParts : TreeNode
    {
        public LibraryParts(Container container, DirectoryInfo dir) : base(container)
        {
            Dir = dir;
            PartInstallationLock = new MultiLock();
            InstallationsInProgress = new DocObj<int>(container);
            SuppressedUpdates = new DocObj<int>(container);
        }

        public DirectoryInfo Dir { get; private set; }

        /// <summary>
        /// Locks by part ID, so two jobs never install the same part at once.
        /// </summary>
        public MultiLock PartInstallationLock { get; private set; }

        /// <summary>
        /// Counts the running installs and uninstalls (see CreateInstallationTransaction).
        /// </summary>
        public DocObj<int> InstallationsInProgress { get; private set; }

        /// <summary>
        /// Counts the open CreateSuppressUpdates scopes.
        /// </summary>
        public DocObj<int> SuppressedUpdates { get; private set; }

        /// <summary>
        /// True once Load has read the installed parts.
        /// </summary>
        public bool IsInitialized { get; private set; }

        /// <summary>
        /// Set when a part was added or removed; a rebuild of the search index clears it.
        /// </summary>
        public bool PartsHaveChanged { get; set; }

        public MelmeTor.Application.Deployment.Version PPTVersion
        {
            get { return Container.ComponentByType<PptApi.PptApi>().PPTVersion; }
        }

        public IEnumerable<LibraryPart> InstalledParts
        {
            get { return ChildrenOfType<LibraryPart>().ToArray(); }
        }

        public IEnumerable<IndexEntryType> IndexEntryTypes
        {
            get { return InstalledParts.SelectMany(p => p.IndexEntryTypes ?? Enumerable.Empty<IndexEntryType>()).Distinct().ToArray(); }
        }

        /// <summary>
        /// Reads every part folder under Dir that holds an index file; a folder that fails to
        /// load is logged and left out.
        /// </summary>
        public void Load()
        {
            Dir.Refresh();
            if (Dir.Exists)
            {
                foreach (var file in Dir.GetDirectories().Select(d => new FileInfo(System.IO.Path.Combine(d.FullName, Index.IndexFile.NAME))).Where(f => f.Exists))
                {
                    try
                    {
                        AddNode(LibraryPart.Load(Container, file, new Versioning.Converters(Container), false).Result);
                    }
                    catch (Exception ex)
                    {
                        Logger.LogException(ex, file.FullName);
                    }
                }
            }
            IsInitialized = true;
        }

        public LibraryPart PartById(string id)
        {
            return InstalledParts.FirstOrDefault(p => p.Path.ID == id);
        }

        public bool IsInstalled(PartPath part)
        {
            return PartById(part.ID) != null;
        }

        /// <summary>
        /// True for a part that is not installed yet, or whose package file was written at
        /// another time than the installed copy was taken from, to the second, as the index file keeps it.
        /// </summary>
        public bool MustInstall(PartPath part)
        {
            var installed = PartById(part.ID);
            var source = part.LocateSourceFile();
            return installed == null || (source.Exists && source.LastWriteTime.Ticks / TimeSpan.TicksPerSecond != installed.FileDate.Ticks / TimeSpan.TicksPerSecond);
        }

        public void AddPart(LibraryPart part)
        {
            lock (this)
            {
                var old = PartById(part.Path.ID);
                if (old != null)
                    RemoveNode(old);
                AddNode(part);
                PartsHaveChanged = true;
            }
        }

        public void RemovePart(string partId)
        {
            lock (this)
            {
                var part = PartById(partId);
                if (part != null)
                {
                    RemoveNode(part);
                    PartsHaveChanged = true;
                }
            }
        }

        public IDisposable CreateInstallationTransaction()
        {
            return DocFactory.CreateTransaction(InstallationsInProgress);
        }

        public IDisposable CreateSuppressUpdates()
        {
            return DocFactory.CreateTransaction(SuppressedUpdates);
        }

        /// <summary>
        /// One uninstall job for every installed part that must go: its package is gone, its name
        /// changed case, or no library path holds it any more.
        /// </summary>
        public IEnumerable<IJob> CreateUninstallJobs()
        {
            var library = Container.ComponentByType<Library>();
            return InstalledParts
                .Select(p => new { Part = p, Reason = UninstallReason(library.Paths, p.Path) })
                .Where(a => a.Reason != PartUninstallReason.DoNotUninstall)
                .Select(a => new UninstallPartJob(Container, a.Reason, library.Paths.FindLibraryPath(a.Part.Path.Root), a.Part.Path, this, library.Index))
                .ToArray();
        }

        public PartUninstallReason UninstallReason(LibraryPaths paths, PartPath part)
        {
            var path = paths.FindLibraryPath(part.Root);
            if (path == null || !path.IsOnlineAndNotNested())
                return PartUninstallReason.PartHasNoPath;
            var source = part.LocateSourceFile();
            if (!source.Exists)
                return PartUninstallReason.FileDoesNotExist;
            var onDisk = source.Directory.GetFiles(source.Name).FirstOrDefault();
            if (onDisk != null && onDisk.Name != source.Name)
                return PartUninstallReason.FileCasingChanged;
            return PartUninstallReason.DoNotUninstall;
        }

        public FileInfo IndexFile(PartPath part)
        {
            return part.LocateInstallFile(Container, Dir, Index.IndexFile.NAME);
        }

        /// <summary>
        /// The part's presentation: the macro-enabled template when the part holds one, else the
        /// plain one.
        /// </summary>
        public FileInfo TemplateFile(PartPath part)
        {
            var macros = part.LocateInstallFile(Container, Dir, LibraryPart.TEMPLATE_FILENAME_MACROS_ENABLED);
            return macros.Exists ? macros : part.LocateInstallFile(Container, Dir, LibraryPart.TEMPLATE_FILENAME);
        }

        /// <summary>
        /// The presentation of an installed part, opened once and then kept in the cache.
        /// </summary>
        public Microsoft.Office.Interop.PowerPoint.Presentation RequestPresentation(PartPath part)
        {
            return Container.ComponentByType<Cache>().PresentationCache.Presentation(TemplateFile(part).FullName);
        }

        /// <summary>
        /// The folder of the user's PowerPoint templates.
        /// </summary>
        public DirectoryInfo PowerPointTemplatesDir()
        {
            return new DirectoryInfo(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Microsoft", "Templates"));
        }

        /// <summary>
        /// PowerPoint's blank presentation template, which the default part replaces.
        /// </summary>
        public FileInfo PowerPointBlankFile()
        {
            return new FileInfo(System.IO.Path.Combine(PowerPointTemplatesDir().FullName, "blank.potx"));
        }

        /// <summary>
        /// The copy of a part's template among the user's PowerPoint templates.
        /// </summary>
        public FileInfo PowerPointTemplateFile(PartPath part)
        {
            return new FileInfo(System.IO.Path.Combine(PowerPointTemplatesDir().FullName, part.Name + ".potx"));
        }
    }
}
