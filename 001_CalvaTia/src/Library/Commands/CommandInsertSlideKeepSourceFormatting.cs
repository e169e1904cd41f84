/*
 * A slide-insert command built from entries that sets IsKeepingSourceFormatting, which the base
 * class passes on to its insert task.
 */
using System.Collections.Generic;
using CalvaTia.Library.Index;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using CalvaTia.Library.Interfaces;

namespace CalvaTia.Library.Commands
{
    public class CommandInsertSlideKeepSourceFormatting : CommandInsertSlide
    {
        public CommandInsertSlideKeepSourceFormatting(Container container, IEnumerable<IndexEntry> entries)
            : base(container, entries)
        {
            IsKeepingSourceFormatting = true;
        }
    }
}
