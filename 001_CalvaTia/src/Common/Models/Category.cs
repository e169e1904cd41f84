namespace CalvaTia.Common.Models
{
    /// <summary>
    /// Where a command group of the add-in is shown in the ribbon.
    /// </summary>
    public enum Category
    {
        /// <summary>
        /// On PowerPoint's Home tab (Ribbon.HomeTabName).
        /// </summary>
        Home
    }
}
