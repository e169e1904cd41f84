namespace CalvaTia.Library.Index
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;
    using Interfaces;
    using Models;
    using MelmeTor;
    using MelmeTor.Logging;
    using MelmeTor.Model;
    using MelmeTor.Serialization.Xml;
    using Versioning;

    /// <summary>
    /// Wrapper for a function to serialize, deserialize and manipulate the data in the index.xml file.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "There is no suitable replacement")]
    public class IndexFile
    {
        /// <summary>
        /// The Index XML file name
        /// </summary>
        public static string NAME = "index.xml";

        /// <summary>
        /// Initializes a new instance of the <see cref="IndexFile"/> class
        /// </summary>
        public IndexFile() : this(Enumerable.Empty<IndexEntry>(), 0)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IndexFile"/> class
        /// </summary>
        /// <param name="entries">The entries</param>
        /// <param name="version">The version</param>
        public IndexFile(System.Collections.Generic.IEnumerable<IndexEntry> entries, int version)
        {
            // The entries are copied into a new list, so later changes to the passed sequence do
            // not reach this index; a null sequence throws here.
            this.Entries = entries.ToList();
            this.Version = version;
        }

        /// <summary>
        /// Loads the specified IndexFile
        /// </summary>
        /// <param name="file">The Index file</param>
        /// <returns>
        /// The load results of the IndexFile and a list of converters that
        /// were required
        /// </returns>
        public static LoadResult<IndexFile> Load(Container container, FileInfo file, Converters converter, bool rewrite)
        {
            // The whole file is parsed before any conversion; a missing or malformed file throws
            // from here and nothing is returned.
            var xml = XElement.Load(file.FullName);
            var res = new LoadResult<IndexFile>();
            // Without converters the XML is deserialized as stored, and the result's converter
            // list and versions stay unset.
            if (converter.IsNotNull())
            {
                res.Converters = converter.ActiveConverters(xml);
                res.NewVersion = converter.Version;
                res.OldVersion = IndexFileUtils.Version(xml);
                // Conversion and the optional rewrite only happen when at least one converter
                // applies to this XML's version.
                if (res.Converters.Any())
                {
                    Logger.Debug("Rebuilding {0}/{1} from {2} -> {3}", file.Directory.Name, file.Name, res.OldVersion, res.NewVersion);
                    xml = converter.Convert(xml);

                    if (rewrite)
                    {
                        // A failed rewrite is only logged; the converted XML is still deserialized
                        // below, so loading succeeds even when the file on disk keeps its old
                        // version.
                        Execute.Call(
                            () =>
                            {
                                xml.Save(file.FullName);
                            },
                            Execute.Mode.Log);
                    }
                }
            }

            // Deserialization always uses the converted XML when conversion ran, never the
            // original file content.
            res.Result = XmlSerializer.FromXml<IndexFile>(container, xml);

            return res;
        }

        /// <summary>
        /// Saves the specified entries
        /// </summary>
        /// <param name="entries">The entries</param>
        /// <param name="tmpDir">The temporary directory.</param>
        public static void Save(Container container, IEnumerable<IndexEntry> entries, DirectoryInfo tmpDir)
        {
            // New index files are stamped with the current converter version, since the entries
            // are written in the current layout.
            var ix = new IndexFile(entries, new Converters(container).Version);
            var file = new FileInfo(Path.Combine(tmpDir.FullName, IndexFile.NAME));
            ix.Save(container, file);
        }

        /// <summary>
        /// Saves the specified XML file
        /// </summary>
        /// <param name="file">The file.</param>
        public void Save(Container container, FileInfo file)
        {
            var converters = new Converters(container);
            // A version newer than the converters know is lowered to the current one before
            // writing; an older version is kept as is.
            if (this.Version > converters.Version)
            {
                this.Version = converters.Version;
            }

            // The file is overwritten in place with no temporary copy, so a failure mid-write can
            // leave a partial file.
            var xml = XmlSerializer.ToXml(this, null);
            xml.Save(file.FullName);
        }

        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        /// <value>
        /// The version.
        /// </value>
        [SerializeAttribute]
        public Int32 Version { get; set; }

        /// <summary>
        /// Gets or sets the part date of the index This can be used to detect when a file has changed on disk.
        /// </summary>
        [SerializeAttribute]
        public DateTime PartDate { get; set; }

        /// <summary>
        /// Gets or sets the entries.
        /// </summary>
        [SerializeElements]
        public System.Collections.Generic.List<IndexEntry> Entries { get; set; }
    }
}
