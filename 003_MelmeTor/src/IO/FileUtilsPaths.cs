using System;
using System.IO;
using System.Linq;
using System.Threading;

namespace MelmeTor.IO
{
    /// <summary>
    /// Normalized paths (full, the system's separator, folders with a trailing separator), retries
    /// of file operations that a virus scanner or indexer may briefly block, and name helpers.
    /// </summary>
    public static partial class FileUtils
    {
        public static readonly int DEFAULT_RETRIES = 3;
        public static readonly int RETRY_DELAY_MS = 200;

        /// <summary>
        /// A folder path with the system's separator ('\' on Windows) and one trailing separator;
        /// null or empty gives empty, "." stays ".".
        /// </summary>
        public static string NormalizeDirectoryPath(this string path)
        {
            if (string.IsNullOrEmpty(path) || path == ".")
                return path ?? string.Empty;
            return Unify(path).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
        }

        public static string NormalizeAbsoluteDirectoryPath(string path)
        {
            return NormalizeDirectoryPath(Path.GetFullPath(path));
        }

        public static string NormalizeAbsoluteFilePath(string path)
        {
            return Unify(Path.GetFullPath(path));
        }

        private static string Unify(string path)
        {
            return path.Replace('\\', Path.DirectorySeparatorChar).Replace('/', Path.DirectorySeparatorChar);
        }

        public static DirectoryInfo NormalizeDirectory(this DirectoryInfo dir)
        {
            return new DirectoryInfo(NormalizeAbsoluteDirectoryPath(dir.FullName));
        }

        public static FileInfo NormalizeFile(this FileInfo file)
        {
            return new FileInfo(NormalizeAbsoluteFilePath(file.FullName));
        }

        public static string NameWithoutExtension(this FileInfo file)
        {
            return Path.GetFileNameWithoutExtension(file.Name);
        }

        /// <summary>
        /// The extension with its dot, in lower case; empty when there is none.
        /// </summary>
        public static string FileExtension(this FileInfo file)
        {
            return file.Extension.ToLowerInvariant();
        }

        /// <summary>
        /// All files below the folder (subfolders included) whose extension is one of the given
        /// ones (with dot, any case).
        /// </summary>
        public static FileInfo[] GetFilesRecursive(this DirectoryInfo dir, params string[] extensions)
        {
            return dir.GetFiles("*", SearchOption.AllDirectories)
                .Where(f => extensions.Any(e => string.Equals(f.Extension, e, StringComparison.OrdinalIgnoreCase)))
                .ToArray();
        }

        /// <summary>
        /// Same folder (full paths without case and trailing separator); two nulls are equal.
        /// </summary>
        public static bool AreEqual(DirectoryInfo a, DirectoryInfo b)
        {
            if (a == null || b == null)
                return a == null && b == null;
            return string.Equals(Unify(a.FullName).TrimEnd(Path.DirectorySeparatorChar), Unify(b.FullName).TrimEnd(Path.DirectorySeparatorChar), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The file with the extension (with or without its dot) appended, unless its name ends
        /// with it already.
        /// </summary>
        public static FileInfo AddExtension(this FileInfo file, string extension)
        {
            var dotted = extension.StartsWith(".") ? extension : "." + extension;
            return file.Name.EndsWith(dotted, StringComparison.OrdinalIgnoreCase) ? file : new FileInfo(file.FullName + dotted);
        }

        public static void DeleteWithRetry(this DirectoryInfo dir, bool recursive)
        {
            Retry(() => dir.Delete(recursive));
        }

        /// <summary>
        /// Unzips into the folder (see Zipper.DecompressZIP), retrying when the file is locked.
        /// </summary>
        public static void DecompressZIPWithRetry(FileInfo file, DirectoryInfo dir)
        {
            Retry(() => new Zipper().DecompressZIP(file, dir));
        }

        /// <summary>
        /// Runs the action; an IOException or UnauthorizedAccessException is retried after a short
        /// delay, and rethrown on the last try.
        /// </summary>
        public static void Retry(Action action)
        {
            for (var attempt = 1; ; attempt++)
            {
                try
                {
                    action();
                    return;
                }
                catch (Exception ex) when ((ex is IOException || ex is UnauthorizedAccessException) && attempt < DEFAULT_RETRIES)
                {
                    Thread.Sleep(RETRY_DELAY_MS);
                }
            }
        }
    }
}
