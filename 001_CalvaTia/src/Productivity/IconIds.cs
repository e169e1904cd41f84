namespace CalvaTia.Productivity
{
    /// <summary>
    /// Icon ids of productivity commands whose icon is not named after the command.
    /// </summary>
    public static class IconIds
    {
        public static readonly string GROUP = "ICON_ARRANGE_GROUP";
        public static readonly string UNGROUP = "ICON_ARRANGE_UNGROUP";
        public static readonly string QUICK_SHAPES = "ICON_QUICK_SHAPES";
        public static readonly string PROOFING_LANGUAGE = "ICON_PROOFING_LANGUAGE";
    }
}
