/*
 * Gives a library file node its context commands. Insert or open commands are chosen from the
 * part's entry types, followed by edit, delete and explorer commands when the library is writable.
 */
using System;
using CalvaTia.Library.Index;
using CalvaTia.Library.Commands;
using MelmeTor.Model.Commands;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using MelmeTor.Extensions;
using System.Collections.Generic;
using System.Linq;
using Lucene.Net.Search;

namespace CalvaTia.Library.Models
{
    public partial class TreeSpzip : TreeNodeBase
    {
        public new IEnumerable<CommandBase> Commands
        {
            get
            {
                var path = Path;
                var partPath = PartPath;
                var libraryPart = LibraryPart;
                // A part with slides gets both insert-all variants, with and without source
                // formatting. The template branch is only reached when no slides are present.
                if (libraryPart.IndexEntryTypes.Contains(IndexEntryType.Slide))
                {
                    yield return Container.Factory.Create<CommandInsertAllSlidesFromFile>(Container, partPath);
                    yield return Container.Factory.Create<CommandInsertAllSlidesFromFileKeepSourceFormatting>(Container, partPath);
                }
                else if (libraryPart.IndexEntryTypes.Contains(IndexEntryType.Template))
                    yield return Container.Factory.Create<CommandOpenAsNewPresentation>(Container, partPath);
                // A read-only library exposes only the insert or open command, if there is one.
                if (!Library.IsReadOnly.Value)
                {
                    yield return Container.Factory.Create<CommandEditItem>(Container, partPath);

                    yield return Container.Factory.Create<CommandDeleteItem>(Container, partPath);
                    yield return Container.Factory.Create<CommandShowFileInExplorer>(Container, Path.FullName);
                }
            }
        }
    }
}
