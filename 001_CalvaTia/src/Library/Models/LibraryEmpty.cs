using MelmeTor.Model;

namespace CalvaTia.Library.Models
{
    /// <summary>
    /// Placeholder shown in a grouping that has no items.
    /// </summary>
    public class LibraryEmpty : LibraryNode
    {
        public LibraryEmpty(Container container) : base(container, string.Empty)
        {
        }
    }
}
