namespace CalvaTia.Alignment.Models
{
    /// <summary>
    /// Direction in which LayoutSnap moves shapes: to the next smaller or the next larger value.
    /// </summary>
    public enum SnapDirection
    {
        ToMin,
        ToMax
    }
}
