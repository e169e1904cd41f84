/*
 * Tree node for one spzip file inside a library. It shows the file name without its extension with
 * the Pptx icon, filters the index by the part's ID and offers the part's commands. PartPath is
 * rebuilt on each access from the TreeLibrary parent's directory and the file. LibraryPart looks
 * that ID up in the Library component's parts, so both need the node to sit under a TreeLibrary.
 */
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Models;
using MelmeTor.Model;
using CalvaTia.Library.Index;
using MelmeTor.Model.Commands;
using System.IO;
using MelmeTor.IO;

namespace CalvaTia.Library.Models
{
    public partial class TreeSpzip : TreeNodeBase
    {
        public TreeSpzip(Container container, FileInfo file) : base(container, file)
        {
            Icon.Value = Icons.Pptx;
        }


        public override string Name
        {
            get
            {
                return (Path as FileInfo).NameWithoutExtension();
            }
        }

        public override FilterBase CreateFilter()
        {
            // The filter matches index entries whose source field equals this part's ID.
            return new FilterFieldString(Container, IndexEntry.FIELD_SOURCE, PartPath.ID);
        }

        /// <summary>
        /// This runs once, when Commands is first read. The ToArray calls copy the part's children
        /// at that moment, so those commands keep that set. The first command yielded is the one a
        /// double-click uses.
        /// </summary>
        public override IEnumerable<CommandBase> CreateCommands()
        {
            yield return new CommandPartInsert(Container, PartPath.Spzip.CreateIdlist().Emit());
            yield return new CommandPartEdit(Container, PartPath.Spzip.CreateIdlist().Emit());
            yield return new CommandPartRemove(Container, LibraryPart.Children.ToArray());
            yield return new CommandCategoryAdd(Container, LibraryPart.Children.ToArray());
            yield return new CommandCategoryRemove(Container, LibraryPart.Children.ToArray());
            yield return new CommandAccept(Container, LibraryPart.ChildrenDescendants().SelectMany(a => a.Children).OfType<SlidegroupShell>().ToArray());
            yield return new CommandCreate(Container, LibraryPart.ChildrenDescendants().SelectMany(a => a.Children).OfType<SlidegroupShell>().ToArray());
            yield return new CommandPartProperties(Container, LibraryPart);
            yield return new CommandSpzipProperties(Container, PartPath.Spzip);
            yield return new CommandOpenExplorer(Container, PartPath.Dir().ReflectionFileInfo());
            yield return new CommandFavorite(Container, LibraryPart);
        }

        public override CommandBase CommandDoubleClick
        {
            get
            {
                return Commands.FirstOrDefault();
            }
        }

        public Library Library
        {
            get
            {
                return Container.ComponentByType<Library>();
            }
        }

        public PartPath PartPath
        {
            get
            {
                return new PartPath(ParentOfType<TreeLibrary>().LibraryPath.Dir(), Path as FileInfo);
            }
        }

        public LibraryPart LibraryPart
        {
            get
            {
                return Library.Parts.PartById(PartPath.ID);
            }
        }
        
    }
}
