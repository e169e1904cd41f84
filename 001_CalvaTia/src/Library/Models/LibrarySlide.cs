/*
 * A library item for entries that are neither grouped nor PowerPoint or Excel files. It draws an
 * overlay border, and on a drop it ignores the rectangle and always returns CommandInsertItem.
 */
using System.Collections.Generic;
using CalvaTia.Library.Index;
using CalvaTia.Library.Models;
using MelmeTor.Math;
using MelmeTor.Model;
using MelmeTor.Model.Commands;


namespace CalvaTia.Library.Models {
    public class LibrarySlide : LibraryItem {
        public LibrarySlide() {
        }

        public LibrarySlide(Container container, IEnumerable<IndexEntry> entries, LibraryItemFeatures features) : base(container, entries, features) {
            HasOverlayBorder = true;
        }

        public override CommandBase CreateDropCommand(RectF rect) {
            return CommandInsertItem;
        }
    }
}
