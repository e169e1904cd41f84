namespace CalvaTia.Library.Commands
{
    using System.Collections.Generic;
    using System.Linq;
    using CalvaTia.Library.Index;
    using MelmeTor.Model;
    using MelmeTor.Model.Commands;

    /// <summary>
    /// Base of the commands that act on index entries, as IndexEntryCommandFactory builds them
    /// (constructed with the container and the entries).
    /// </summary>
    public abstract class IndexEntryCommand : CommandCustomBase
    {
        protected IndexEntryCommand(Container container, IEnumerable<IndexEntry> entries) : base(container)
        {
            Entries = entries.ToArray();
        }

        public IndexEntry[] Entries { get; private set; }
    }
}
