using System;
using MelmeTor.Model;
using CalvaTia.Library.Commands;
using MelmeTor.Model.Commands;
using CalvaTia.Library.Index;
using CalvaTia.Common.Models;

namespace CalvaTia.Library.Models
{
    /// <summary>
    /// The library more node is used to offer
    /// the duplicate search results of a
    /// library document
    /// </summary>
    public class LibraryMore
        : LibraryNode
    {
        private CommandBase _CommandShowDuplicateSearchResults;
        public CommandBase CommandShowDuplicateSearchResults
        {
            get { return _CommandShowDuplicateSearchResults; }
            set { _CommandShowDuplicateSearchResults = value; }
        }

        /// <summary>
        /// A back-door constructor for creating a testing library
        /// more node.
        /// </summary>
        public LibraryMore()
            : base(Container.CreateTestContainer(), String.Empty)
        {
        }

        /// <summary>
        /// Creates a new library more node using the supplied container,
        /// document and number of duplicates.
        /// </summary>
        /// <param name="container"></param>
        /// <param name="document"></param>
        /// <param name="numDuplicates"></param>
        public LibraryMore(Container container, LibraryDocument document, int numDuplicates)
            : base(container, Texts.Description<LibraryMore>(numDuplicates).ToString())
        {
            LibraryDocument = document;
            // The command is bound to the same document so that it shows the duplicates of this
            // node's document.
            CommandShowDuplicateSearchResults = Container.Factory
                                                         .Create<CommandShowDuplicateSearchResults>(container, document);
        }

        private LibraryDocument _LibraryDocument;
        public LibraryDocument LibraryDocument
        {
            get { return _LibraryDocument; }
            set { _LibraryDocument = value; }
        }
    }
}
