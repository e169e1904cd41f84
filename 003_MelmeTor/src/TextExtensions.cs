using System;
using System.IO;
using System.Linq;
using MelmeTor.Application.Localization;

namespace MelmeTor
{
    public static class TextExtensions
    {
        /// <summary>True for an absolute http or https address.</summary>
        public static bool IsUrl(this string text)
        {
            Uri uri;
            return Uri.TryCreate(text, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }

        /// <summary>
        /// The folder path relative to the folder of the file: "." when the file lies directly in
        /// it, "../" when it lies one level deeper, and so on ('/' separators).
        /// </summary>
        public static string RelativeTo(this string folder, FileInfo file)
        {
            var from = new Uri(WithSeparator(file.DirectoryName));
            var relative = Uri.UnescapeDataString(from.MakeRelativeUri(new Uri(WithSeparator(folder))).ToString());
            return relative.Length == 0 ? "." : relative;
        }

        /// <summary>True for a folder path that stays or only goes up: ".", "/", "./", "../", "../../" (the same folder or one above it).</summary>
        public static bool IsDotOrSlash(this string path)
        {
            return path.Split('/', '\\').All(a => a == "." || a == ".." || a.Length == 0);
        }

        private static string WithSeparator(string folder)
        {
            return folder.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        }

        /// <summary>The text as the key of a LocalizedText.</summary>
        public static LocalizedText CreateLocalizedText(this string text)
        {
            return new LocalizedText(text);
        }
    }
}
