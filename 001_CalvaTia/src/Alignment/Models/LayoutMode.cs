namespace CalvaTia.Alignment.Models
{
    /// <summary>
    /// Mode chosen in the distribute dialog: distribute by the entered value, or keep the gaps as
    /// they are (no value needed).
    /// </summary>
    public enum LayoutMode
    {
        Distribute,
        Gaps
    }
}
