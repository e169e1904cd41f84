/*
 * The status of a library path being checked; None is the zero default.
 */
namespace CalvaTia.Library.Models
{
    public enum LibraryPathState
    {
        None,
        Checking,
        Online,
        Offline,
        Nested
    }
}
