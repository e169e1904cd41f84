namespace CalvaTia.Ribbon.Models
{
    /// <summary>
    /// The icon sets besides the default one: the part of the user's e-mail address that selects
    /// each, and the resource folder prefix of its icons.
    /// </summary>
    public static class ResourceFolderConstants
    {
        public const string GetIconPrefixByEmail = "@evvotix.";
        public const string GetIconPrefixForEvvotix = "Evvotix.";
        public const string GetIconPrefixByEmail2 = "@spin.";
        public const string GetIconPrefixForSpin = "Spin.";
    }
}
