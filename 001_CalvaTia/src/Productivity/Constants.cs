namespace CalvaTia.Productivity
{
    public static class Constants
    {
        /// <summary>
        /// Image strip of the productivity commands' icons; an icon is addressed by its position.
        /// </summary>
        public static readonly string ICONS_FILE = "ProductivityIcons.png";
    }
}
