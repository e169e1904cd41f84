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
        Custom,

        /// <summary>
        /// The standard colours of the Office theme, as configurations order them.
        /// </summary>
        StandardTheme
    }
}
