using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MelmeTor.Application.Deployment;

namespace MelmeTor.Application.Info
{
    /// <summary>
    /// The installers a version listing offers: one a line, the version then the installer's file
    /// name, separated by white space; empty lines, lines starting with '#' and lines that do not
    /// parse are skipped.
    /// </summary>
    public class MsiVersionListing
    {
        public class Entry
        {
            public Entry(ulong version, string fileName)
            {
                Version = version;
                FileName = fileName;
            }

            /// <summary>
            /// As VersionUtils.ParseVersion gives it, comparable with Version.AssemblyVersion.
            /// </summary>
            public ulong Version { get; private set; }
            public string FileName { get; private set; }
        }

        public MsiVersionListing(IEnumerable<Entry> entries)
        {
            Entries = entries.ToList();
        }

        public IList<Entry> Entries { get; private set; }

        public static MsiVersionListing Parse(string text)
        {
            var entries = new List<Entry>();
            using (var reader = new StringReader(text ?? string.Empty))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    var parts = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    if (parts.Length != 2 || parts[0].StartsWith("#"))
                        continue;
                    try
                    {
                        entries.Add(new Entry(VersionUtils.ParseVersion(parts[0]), parts[1]));
                    }
                    catch (FormatException)
                    {
                    }
                }
            }
            return new MsiVersionListing(entries);
        }

        /// <summary>
        /// The entry of the highest version above current; null when there is none.
        /// </summary>
        public Entry NewestAbove(ulong current)
        {
            return Entries.Where(e => e.Version > current).OrderByDescending(e => e.Version).FirstOrDefault();
        }
    }
}
