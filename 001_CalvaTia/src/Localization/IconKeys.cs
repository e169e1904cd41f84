namespace CalvaTia.Localization
{
    /// <summary>
    /// Ids of the icons of commands whose icon is not named after the command.
    /// </summary>
    public static class IconKeys
    {
        public const string SuperSize = "SuperSize";
    }
}
