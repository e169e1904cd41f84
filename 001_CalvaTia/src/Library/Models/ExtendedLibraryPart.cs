namespace CalvaTia.Library.Models
{
    /// <summary>
    /// An installed part together with the library path that holds its package.
    /// </summary>
    public class ExtendedLibraryPart
    {
        public ExtendedLibraryPart(LibraryPart part, LibraryPath path)
        {
            Part = part;
            Path = path;
        }

        public LibraryPart Part { get; private set; }

        public LibraryPath Path { get; private set; }
    }
}
