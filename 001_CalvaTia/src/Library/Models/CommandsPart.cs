using System.Collections.Generic;
using System.IO;
using System.Linq;
using CalvaTia.Library.Index;
using CalvaTia.Library.Commands;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.Library.Models
{
    // The commands of a part node in the library tree, over the library's own operations.

    /// <summary>Inserts all slides of the first listed part.</summary>
    public class CommandPartInsert : CommandInsertAllSlidesFromFile
    {
        public CommandPartInsert(Container container, PartPath[] parts) : base(container, parts.First()) { }
    }

    /// <summary>Opens the first listed part in PowerPoint.</summary>
    public class CommandPartEdit : CommandEditItem
    {
        public CommandPartEdit(Container container, PartPath[] parts) : base(container, parts.First()) { }
    }

    /// <summary>Opens Explorer on the given folder.</summary>
    public class CommandOpenExplorer : CommandShowDirectoryInExplorer
    {
        public CommandOpenExplorer(Container container, FileInfo folder) : base(container, folder.FullName) { }
    }

    /// <summary>Shows the part's package file in Explorer.</summary>
    public class CommandSpzipProperties : CommandShowFileInExplorer
    {
        public CommandSpzipProperties(Container container, Spzip spzip) : base(container, spzip.File.FullName) { }
    }

    /// <summary>
    /// Base of the commands on nodes of a part: available when one of them is a library item.
    /// </summary>
    public abstract class CommandPartItems : CommandCustomBase
    {
        protected CommandPartItems(Container container, TreeNode[] nodes) : base(container)
        {
            Nodes = nodes;
        }

        public TreeNode[] Nodes { get; private set; }

        protected IEnumerable<IndexEntry> Entries
        {
            get { return Nodes.OfType<LibraryItem>().SelectMany(item => item.Entries); }
        }

        protected override bool CanExecuteCore(object parameter)
        {
            return Entries.Any();
        }

        protected LibraryDocument Document
        {
            get { return Container.ComponentByType<LibraryDocument>(); }
        }
    }

    /// <summary>Deletes the files of each part the items come from, each after confirmation.</summary>
    public class CommandPartRemove : CommandPartItems
    {
        public CommandPartRemove(Container container, TreeNode[] nodes) : base(container, nodes) { }

        protected override void ExecuteCore(object parameter)
        {
            foreach (var path in Entries.Select(entry => new PartPath(entry)).Distinct())
                new CommandDeleteItem(Container, path).Execute(parameter);
        }
    }

    /// <summary>Filters the library view to the categories of the items.</summary>
    public class CommandCategoryAdd : CommandPartItems
    {
        public CommandCategoryAdd(Container container, TreeNode[] nodes) : base(container, nodes) { }

        protected override void ExecuteCore(object parameter)
        {
            foreach (var category in Entries.Select(entry => entry.Category).Where(c => !string.IsNullOrEmpty(c)).Distinct())
                Document.AddFilter(new ItemFilterFactory().CreateFilterForCategory(Container, category));
        }
    }

    /// <summary>Removes the category filters from the library view.</summary>
    public class CommandCategoryRemove : CommandPartItems
    {
        public CommandCategoryRemove(Container container, TreeNode[] nodes) : base(container, nodes) { }

        protected override void ExecuteCore(object parameter)
        {
            Document.RemoveFilter(typeof(CategoryFilter));
        }
    }

    /// <summary>Inserts the slides of the slide groups into the active presentation.</summary>
    public class CommandAccept : CommandPartItems
    {
        public CommandAccept(Container container, SlidegroupShell[] shells) : base(container, shells) { }

        protected override bool CanExecuteCore(object parameter)
        {
            return Nodes.OfType<SlidegroupShell>().Any(shell => shell.Entries.Any());
        }

        protected override void ExecuteCore(object parameter)
        {
            foreach (var entry in Nodes.OfType<SlidegroupShell>().SelectMany(shell => shell.Entries))
                new CommandInsertSlide(Container, new[] { entry }).Execute(parameter);
        }
    }

    /// <summary>Opens the part of each slide group as a new presentation.</summary>
    public class CommandCreate : CommandAccept
    {
        public CommandCreate(Container container, SlidegroupShell[] shells) : base(container, shells) { }

        protected override void ExecuteCore(object parameter)
        {
            foreach (var shell in Nodes.OfType<SlidegroupShell>().Where(shell => shell.Entries.Any()))
                new CommandOpenAsNewPresentation(Container, shell.Entries).Execute(parameter);
        }
    }

    /// <summary>Filters the library view to the items of the part.</summary>
    public class CommandPartProperties : CommandCustomBase
    {
        public CommandPartProperties(Container container, LibraryPart part) : base(container)
        {
            Part = part;
        }

        public LibraryPart Part { get; private set; }

        protected override void ExecuteCore(object parameter)
        {
            Container.ComponentByType<LibraryDocument>().AddFilter(new ItemFilterFactory().CreateFilter(Container, Part.Path));
        }
    }

    /// <summary>Keeps the part pinned in the library view: checked while its filter is set.</summary>
    public class CommandFavorite : CommandOnOff
    {
        public CommandFavorite(Container container, LibraryPart part) : base(container)
        {
            Part = part;
            IsCheckedFunc = () => Document.HasFilter(Filter);
            SetIsCheckedFunc = value =>
            {
                if (value) Document.AddFilter(Filter);
                else Document.RemoveFilter(Filter.Group);
            };
        }

        public LibraryPart Part { get; private set; }

        private ItemFilter Filter
        {
            get { return new ItemFilterFactory().CreateFilter(Container, Part.Path); }
        }

        private LibraryDocument Document
        {
            get { return Container.ComponentByType<LibraryDocument>(); }
        }
    }
}
