namespace CalvaTia.Colors.Models
{
    /// <summary>
    /// Kind of a palette; the default comparer lists palettes in this order.
    /// </summary>
    public enum PaletteType
    {
        Default,
        Theme,
        Shades,
        Custom
    }
}
