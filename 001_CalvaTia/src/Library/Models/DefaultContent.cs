/*
 * Keeps the default library files shipped beside the binary in step with the default library
 * folder. Run does nothing without DefaultPath. When the install-default-content preference is on,
 * it copies files only during an upgrade session. When the preference is off, it deletes the
 * shipped files from the folder. On upgrade, CalculateUpdate copies every shipped file if the
 * library paths are DefaultPath plus two unset paths and the folder holds neither subfolders nor
 * user files; otherwise only files already in the folder are refreshed.
 */
namespace CalvaTia.Library.Models
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using CalvaTia.Library;
    using MelmeTor;
    using MelmeTor.Application.Deployment;
    using MelmeTor.Extensions;
    using MelmeTor.IO;
    using MelmeTor.Logging;
    using MelmeTor.Model;

    public class DefaultContent
    {
        public static readonly string PREFERENCE_INSTALL_DEFAULT_CONTENT = "InstallDefaultContent";

        private Container container;
        private DocObj<bool> isEnabled;
        private DirectoryInfo defaultPath;
        private IEnumerable<LibraryPath> paths;

        public DefaultContent(Container container, IEnumerable<LibraryPath> paths, DirectoryInfo defaultPath)
        {
            Container = container;
            // The preference defaults to on for per-user installs and to off when the app is
            // installed for all users.
            IsEnabled = DocFactory.CreatePref(container, PREFERENCE_INSTALL_DEFAULT_CONTENT, !AppInfo.IsInstalledForAllUsers);
            DefaultPath = defaultPath;
            Paths = paths;
        }

        public Container Container { get { return container; } set { container = value; } }

        public DocObj<bool> IsEnabled { get { return isEnabled; } set { isEnabled = value; } }

        public DirectoryInfo DefaultPath { get { return defaultPath; } set { defaultPath = value; } }

        public IEnumerable<LibraryPath> Paths { get { return paths; } set { paths = value; } }

        public void Run(Session session)
        {
            // Update and Remove both combine file names with DefaultPath.FullName, so they cannot
            // run without a path.
            if (Utils.IsNull(DefaultPath))
            {
                return;
            }
            // Both branches work on the same list of shipped files, so it is gathered once before
            // the branch.
            var defaultContent = DefaultLibraryFiles();
            if (IsEnabled.Value)
            {
                if (session.IsUpgrade)
                {
                    // The folder is created first so that CopyTo has a target directory to write
                    // into.
                    FileUtils.CreateIfNotExists(DefaultPath);
                    Update(CalculateUpdate(defaultContent));
                }
            }
            else
            {
                Remove(defaultContent);
            }
        }

        /// <summary>
        /// Searches the app dir for the default library files and gives them back.
        /// </summary>
        public static IEnumerable<FileInfo> DefaultLibraryFiles()
        {
            var appDir = new DirectoryInfo(AppInfo.BinaryPath);
            // The pattern is the install prefix plus the library file suffix. GetFiles with only a
            // pattern searches the top level of the binary folder only.
            return appDir.GetFiles(Secrets.INSTALL_PREFIX + LibraryPart.FILE_SUFFIX);
        }

        public IEnumerable<FileInfo> CalculateUpdate(IEnumerable<FileInfo> defaultContent)
        {
            if (HasDefaultPaths() && IsEmptyOrDefaultContent())
            {
                return defaultContent;
            }
            else
            {
                // Example: shipped files a and b, with only a present in the folder, recopy just
                // a, so a shipped file that is missing from the folder is not restored.
                return defaultContent.Where(file => File.Exists(Path.Combine(DefaultPath.FullName, file.Name))).ToArray();
            }
        }

        /// <summary>
        /// Asks no question. Copies the given files into DefaultPath replacing those that already exist.
        /// </summary>
        public void Update(IEnumerable<FileInfo> content)
        {
            foreach (var file in content)
            {
                var filePath = Path.Combine(DefaultPath.FullName, file.Name);
                Logger.Debug(Secrets.LOG_DEFAULT_CONTENT_COPIED, typeof(DefaultContent).Name, filePath);
                // Overwrite is true, so an existing copy is replaced with the shipped version.
                file.CopyTo(filePath, true);
            }
        }

        /// <summary>
        /// Asks no question. Deletes the given files from DefaultPath where they exist.
        /// </summary>
        public void Remove(IEnumerable<FileInfo> content)
        {
            // If the folder does not exist, there is nothing to delete and the method returns
            // without touching any files.
            if (DefaultPath.Exists)
            {
                foreach (var file in content)
                {
                    var filePath = Path.Combine(DefaultPath.FullName, file.Name);
                    if (File.Exists(filePath))
                    {
                        Logger.Debug(Secrets.LOG_DEFAULT_CONTENT_REMOVED, typeof(DefaultContent).Name, filePath);
                        File.Delete(filePath);
                    }
                }
            }
        }

        /// <summary>
        /// Indicates whether Paths are DefaultPath followed by two unset paths.
        /// </summary>
        public bool HasDefaultPaths()
        {
            var current = Paths.Select(i => i.Dir()).ToArray();
            var expected = new[] { DefaultPath, null, null };
            return Utils.AreEqual(current, expected, FileUtils.AreEqual);
        }

        public bool IsEmptyOrDefaultContent()
        {
            // Any subfolder counts as user content, whatever its name.
            if (DefaultPath.EnumerateDirectories().Any())
            {
                return false;
            }

            if (DefaultPath.EnumerateFiles().Any(IsUserCreatedContent))
            {
                return false;
            }
            return true;
        }

        private bool IsUserCreatedContent(FileInfo file)
        {
            // A file counts as shipped only when its name starts with the install prefix. Any
            // other file blocks the full copy in CalculateUpdate.
            return !file.Name.StartsWith(Secrets.INSTALL_PREFIX);
        }
    }
}
