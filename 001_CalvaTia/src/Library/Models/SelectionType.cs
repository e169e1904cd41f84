/*
 * How many items a selection allows: none, one, or several, with some variants allowing none.
 */
namespace CalvaTia.Library.Models
{
    public enum SelectionType
    {
        None,
        SingleOrNone,
        Single,
        MultiOrNone
    }
}
