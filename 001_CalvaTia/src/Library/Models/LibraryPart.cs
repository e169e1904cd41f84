using System;
using System.IO;
using CalvaTia.Library.Index;
using CalvaTia.Library.Versioning;
using MelmeTor.Logging;
using MelmeTor.Model;
using MelmeTor.Extensions;
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Library.Interfaces;
using IConverter = CalvaTia.Library.Interfaces.IConverter;
using CalvaTia.Common;
using MelmeTor.IO;

namespace CalvaTia.Library.Models
{
    /// <summary>
    /// The library part is used to parsed
    /// out the information about the folder
    /// name of the library in the file system
    /// </summary>
    public partial class LibraryPart
        : TreeNode
    {
        public static String FILE_SUFFIX = "paxp";
        public static String TEMPLATE_FILENAME = "_Template.pptx";
        public static String TEMPLATE_FILENAME_MACROS_ENABLED = "_Template.potm";
        /// <summary>
        /// Loads the library part from the supplied file
        /// which has been assigned the provided converters
        /// </summary>
        /// <param name="container"></param>
        /// <param name="file"></param>
        /// <param name="converters"></param>
        /// <param name="rewrite"></param>
        /// <returns></returns>
        public static LoadResult<LibraryPart> Load(Container container, FileInfo file, Converters converters, bool rewrite)
        {
            // The first entry supplies the part's path, so a loaded file is expected to have at
            // least one entry.
            var result = IndexFile.Load(container, file, converters, rewrite);
            var firstEntry = result.Result.Entries.AccessFirst();
            var loadedResult = LoadResult<LibraryPart>
                                .Create(result, new LibraryPart(container, new PartPath(firstEntry), result.Result));

            // Converters run in order, each receiving the previous converter's result, and the
            // last one's output is what gets returned.
            foreach (IConverter converter in result.Converters)
            {
                loadedResult.Result = converter.Convert(loadedResult.Result);
            }
            return loadedResult;
        }

        /// <summary>
        /// A back-door constructor for creating a testing library
        /// part.
        /// </summary>
        public LibraryPart()
            : this(Container.CreateTestContainer(), new PartPath())
        {
        }

        /// <summary>
        /// Creates a new library part using the supplied container
        /// and path.
        /// </summary>
        /// <param name="container"></param>
        /// <param name="path"></param>
        public LibraryPart(Container container, PartPath path)
            : base(container)
        {
            Path = path;
        }

        /// <summary>
        /// Creates a new library part using the supplied container
        /// and path.
        /// </summary>
        /// <param name="container"></param>
        /// <param name="path"></param>
        /// <param name="index"></param>
        public LibraryPart(Container container, PartPath path, IndexFile index)
            : this(container, path)
        {
            FileDate = index.PartDate;
            // Each entry type is listed once, and the array keeps that list fixed after loading.
            IndexEntryTypes = index.Entries.Select(entry => entry.Type).Distinct().ToArray();
        }

        /// <summary>
        /// The path is used to track where the Part is located in
        /// the File System.
        /// </summary>
        private PartPath _Path;
        /// <summary>
        /// The path is used to track where the Part is located in
        /// the File System.
        /// </summary>
        public PartPath Path
        {
            get { return _Path; }
            set { _Path = value; }
        }

        /// <summary>
        /// Describes the date of the file.
        /// </summary>
        private DateTime _FileDate;
        /// <summary>
        /// Describes the date of the file.
        /// </summary>
        public DateTime FileDate
        {
            get { return _FileDate; }
            set { _FileDate = value; }
        }

        private IEnumerable<IndexEntryType> _IndexEntryTypes;
        public IEnumerable<IndexEntryType> IndexEntryTypes
        {
            get { return _IndexEntryTypes; }
            set { _IndexEntryTypes = value; }
        }
    }
}
