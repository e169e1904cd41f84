using CalvaTia.Library.Models;

namespace CalvaTia.Library.Publishing
{
    public abstract partial class PublishTypeBase
    {
        /// <summary>
        /// True when the part in the library already holds entries of this publish type.
        /// </summary>
        public bool IsOnline(LibraryPart part)
        {
            return part.IndexEntryTypes != null && Intersects(part.IndexEntryTypes);
        }
    }
}
