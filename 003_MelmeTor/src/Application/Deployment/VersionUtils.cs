using System;
using System.Globalization;

namespace MelmeTor.Application.Deployment
{
    /// <summary>
    /// A version "major.minor.build.revision" packed into one ulong, 16 bits a part with major
    /// highest, so that packed versions compare as numbers.
    /// </summary>
    public static class VersionUtils
    {
        private const ulong PART_MASK = 0xFFFF;

        /// <summary>
        /// Missing parts count as 0 ("2.1" is 2.1.0.0). A part that is not a number from 0 to
        /// 65535, or more than four parts, throws FormatException.
        /// </summary>
        public static ulong ParseVersion(string version)
        {
            var parts = version.Trim().Split('.');
            if (parts.Length > 4)
                throw new FormatException("Not a version: " + version);

            ulong result = 0;
            for (var i = 0; i < 4; i++)
            {
                ushort part = 0;
                if (i < parts.Length && !ushort.TryParse(parts[i], NumberStyles.None, CultureInfo.InvariantCulture, out part))
                    throw new FormatException("Not a version: " + version);
                result = (result << 16) | part;
            }
            return result;
        }

        public static ulong Major(ulong version)    { return (version >> 48) & PART_MASK; }
        public static ulong Minor(ulong version)    { return (version >> 32) & PART_MASK; }
        public static ulong Build(ulong version)    { return (version >> 16) & PART_MASK; }
        public static ulong Revision(ulong version) { return version & PART_MASK; }

        public static string ToVersionString(ulong version)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}.{1}.{2}.{3}", Major(version), Minor(version), Build(version), Revision(version));
        }
    }
}
