/*
 * Resolves the disk locations the library uses: a cache folder with Lucene and Parts subfolders,
 * and the default folder of the private library under Documents. The cache location comes from a
 * user preference that defaults to a folder under application data. Each property builds a new
 * DirectoryInfo on every read, so a changed preference takes effect at the next access.
 */
using System.IO;
using MelmeTor;
using MelmeTor.Application.Deployment;
using MelmeTor.Application.Localization;
using MelmeTor.Application.Preferences;
using MelmeTor.IO;
using MelmeTor.Model;
using MelmeTor.Os;

namespace CalvaTia.Library.Models
{
    public class Folders : ModelBase
    {
        public static readonly string SUB_DIRECTORY_LIBRARY_CACHE = "VSP-Presentation-Library";
        public static readonly string SUB_DIRECTORY_LUCENE = "Lucene";
        public static readonly string SUB_DIRECTORY_PARTS = "Parts";
        public static readonly string PREFERENCE_LIBRARY_CACHE = "PreferenceLibraryCache";

        public Folders(Container container) : base(container)
        {
        }

        public void CreateCacheDirectories()
        {
            LibraryPath.CreateIfNotExists();
            Lucene.CreateIfNotExists();
            Parts.CreateIfNotExists();
        }

        /// <summary>
        /// Deletes the cache root recursively, which includes the Lucene and Parts folders. Library
        /// content folders are not touched.
        /// </summary>
        public void Delete()
        {
            LibraryPath.Delete(true);
        }

        public DirectoryInfo LibraryPath
        {
            get
            {
                // The preference is read on every access, falling back to the application-data
                // default.
                return
                    new DirectoryInfo(Container.ComponentByType<AppPreferences>().Get(
                        PREFERENCE_LIBRARY_CACHE, DefaultLibraryCachePath()));
            }
        }

        public DirectoryInfo Lucene
        {
            get { return new DirectoryInfo(Path.Combine(LibraryPath.FullName, SUB_DIRECTORY_LUCENE)); }
        }

        public DirectoryInfo Parts
        {
            get { return new DirectoryInfo(Path.Combine(LibraryPath.FullName, SUB_DIRECTORY_PARTS)); }
        }

        public string DefaultLibraryCachePath()
        {
            return Path.Combine(AppInfo.AppDataPath, SUB_DIRECTORY_LIBRARY_CACHE);
        }

        /// <summary>
        /// Creates a preference keyed by the library name's id, whose default comes from
        /// DefaultLibraryPath(name).
        /// </summary>
        public DocObj<string> CreateLibraryPath(LocalizedText name)
        {
            return DocFactory.CreatePref(Container, name.Id, DefaultLibraryPath(name), false, true);
        }

        /// <summary>
        /// Only the private library gets a default location. Every other library starts with an
        /// empty path, which UpdateChildren skips.
        /// </summary>
        public string DefaultLibraryPath(LocalizedText name)
        {
            if (name.Equals(LibraryPaths.LIBRARY_PRIVATE))
            {
                return DefaultLibraryPath().FullName;
            }
            return string.Empty;
        }

        public DirectoryInfo DefaultLibraryPath()
        {
            return new DirectoryInfo(Path.Combine(MelmeTor.Os.Folders.Documents, "CalvaTia_Library"));
        }
    }
}
