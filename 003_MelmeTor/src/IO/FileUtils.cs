using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MelmeTor.IO
{
    /// <summary>
    /// File and folder helpers; the members taking a FileInfo or DirectoryInfo are also
    /// extension methods.
    /// </summary>
    public static partial class FileUtils
    {
        /// <summary>
        /// Default extension of the PowerPoint open and save dialogs.
        /// </summary>
        public const string POT = ".pot";

        #region Tests

        /// <summary>
        /// False for null, empty or malformed paths and for paths that cannot be checked.
        /// </summary>
        public static bool SafeDirectoryExists(string path)
        {
            try
            {
                return !string.IsNullOrEmpty(path) && Directory.Exists(path);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Office's owner files ("~$name.pptx") that sit next to an open document.
        /// </summary>
        public static bool IsLockFile(this FileInfo file)
        {
            return file.Name.StartsWith("~$", StringComparison.Ordinal);
        }

        /// <summary>
        /// False when the file cannot be opened for reading, e.g. because another program holds
        /// it open for writing.
        /// </summary>
        public static bool IsReadable(this FileInfo file)
        {
            try
            {
                using (new FileStream(file.FullName, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    return true;
                }
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }

        /// <summary>
        /// The file's length, or -1 when it cannot be read (missing, no access).
        /// </summary>
        public static long SafeLength(this FileInfo file)
        {
            try
            {
                file.Refresh();
                return file.Length;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// True when the file starts with a ZIP local file header ("PK", 3, 4).
        /// </summary>
        public static bool HasZIPHeader(this FileInfo file)
        {
            var header = new byte[4];
            using (var stream = new FileStream(file.FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                return stream.Read(header, 0, 4) == 4 && header[0] == 0x50 && header[1] == 0x4B && header[2] == 3 && header[3] == 4;
            }
        }

        public static void ThrowIfExists(this FileSystemInfo info)
        {
            info.Refresh();
            if (info.Exists)
            {
                throw new IOException(string.Format("'{0}' already exists.", info.FullName));
            }
        }

        public static void ThrowIfNotExists(this FileSystemInfo info)
        {
            info.Refresh();
            if (!info.Exists)
            {
                throw new FileNotFoundException(string.Format("'{0}' does not exist.", info.FullName), info.FullName);
            }
        }

        #endregion

        #region Changes

        public static void CreateIfNotExists(this DirectoryInfo dir)
        {
            dir.Refresh();
            if (!dir.Exists)
            {
                dir.Create();
            }
        }

        public static void DeleteIfExist(this FileInfo file)
        {
            file.Refresh();
            if (file.Exists)
            {
                file.Delete();
            }
        }

        /// <summary>
        /// Deletes the folder if it is there; a failure is swallowed and reported by the result.
        /// </summary>
        public static bool DeleteNoThrow(this DirectoryInfo dir, bool recursive)
        {
            try
            {
                dir.Refresh();
                if (dir.Exists)
                {
                    dir.Delete(recursive);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Zips the files (by name, without folders) into zipFile, through Zipper.
        /// </summary>
        public static void CompressZIP(IEnumerable<FileInfo> files, FileInfo zipFile)
        {
            // A Zipper of this app domain: Zipper.Setup's separate domain needs evidence APIs that
            // Mono lacks.
            new Zipper().CompressZIP(files.ToArray(), zipFile);
        }

        #endregion

        #region Paths

        /// <summary>
        /// Path.Combine that skips null or empty parts and keeps a later part from replacing the
        /// earlier ones by starting with a separator.
        /// </summary>
        public static string CombineSafe(params string[] parts)
        {
            string result = string.Empty;
            foreach (string part in parts.Where(p => !string.IsNullOrEmpty(p)))
            {
                result = result.Length == 0 ? part : Path.Combine(result, part.TrimStart('\\', '/'));
            }
            return result;
        }

        /// <summary>
        /// The same file name with another extension (given with or without the dot).
        /// </summary>
        public static FileInfo ToDifferentExtension(this FileInfo file, string extension)
        {
            return new FileInfo(Path.ChangeExtension(file.FullName, extension));
        }

        /// <summary>
        /// The file to save to, or null when the text is empty or no valid path.
        /// </summary>
        public static FileInfo ParsePathSave(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
                return null;
            try
            {
                return new FileInfo(path.Trim());
            }
            catch (Exception ex) when (ex is ArgumentException || ex is NotSupportedException || ex is PathTooLongException)
            {
                return null;
            }
        }

        /// <summary>
        /// The extension of the path with its dot, in lower case; empty when it has none.
        /// </summary>
        public static string FileExtension(this string path)
        {
            return Path.GetExtension(path ?? string.Empty).ToLowerInvariant();
        }

        /// <summary>
        /// Appends ".pptx" unless the path already ends with a PowerPoint extension (any case).
        /// </summary>
        public static string AddPptExtensionIfNeeeded(this string path)
        {
            var pptExtensions = new[] { ".pptx", ".pptm", ".ppt", ".potx", ".potm", POT, ".ppsx", ".ppsm", ".pps" };
            return pptExtensions.Any(x => path.EndsWith(x, StringComparison.OrdinalIgnoreCase)) ? path : path + ".pptx";
        }

        #endregion
    }
}
