/*
 * An empty-named library node that Build inserts between groupings when separators are shown.
 */
using CalvaTia.Library.Models;
using MelmeTor.Model;


namespace CalvaTia.Library.Models {
    public class LibrarySeparator : LibraryNode {
        public LibrarySeparator(Container container) : base(container, string.Empty) {
        }
    }
}
