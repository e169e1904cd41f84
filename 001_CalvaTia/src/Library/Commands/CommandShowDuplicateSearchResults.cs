/*
 * Switches the library document to showing duplicate search results and reruns its search.
 */
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using CalvaTia.Library.Index;
using CalvaTia.Library.Models;

namespace CalvaTia.Library.Commands
{
    public class CommandShowDuplicateSearchResults : CommandCustomBase
    {
        public CommandShowDuplicateSearchResults(Container container, LibraryDocument document) : base(container)
        {
            LibraryDocument = document;
        }

        protected override void ExecuteCore(object param)
        {
            // The flag is set before UpdateSearch so the rerun search sees it.
            LibraryDocument.IsShowingDuplicates.Value = true;
            LibraryDocument.UpdateSearch();
        }

        public LibraryDocument LibraryDocument { get; set; }
    }
}
