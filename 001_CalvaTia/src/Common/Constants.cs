namespace CalvaTia.Common
{
    /// <summary>
    /// Fixed strings shared by the add-in: suffixes of localization keys and markers of the
    /// add-in's ribbon ids.
    /// </summary>
    public static class Constants
    {
        // Localization keys are "<TypeName><suffix>", e.g. "CommandAlign_Title".
        public static readonly string Suffix_Name = "_Name";
        public static readonly string Suffix_Title = "_Title";
        public static readonly string Suffix_Description = "_Description";
        public static readonly string Suffix_ToolTip = "_ToolTip";
        public static readonly string Suffix_Message = "_Message";
        public static readonly string Suffix_Details = "_Details";
        public static readonly string Suffix_Default = "_Default";
        public static readonly string Suffix_Property = "_";

        public static readonly string None = "None";
        public static readonly string Zero = "0";

        /// <summary>
        /// Prefix of the MsoThemeColorIndex names ("msoThemeColorAccent1" is shown as "Accent1").
        /// </summary>
        public static readonly string ThemeColorPrefix = "msoThemeColor";

        /// <summary>
        /// Part of the id of every command button of the add-in (see CommandPathFormat).
        /// </summary>
        public static readonly string SLIDEPROOF_ID = "Command";

        /// <summary>
        /// Parts of ids that contain SLIDEPROOF_ID but are no command buttons: spinners and the tools' own ids.
        /// </summary>
        public static readonly string SPIN_ID = "Spin";
        public static readonly string SSTools_ID = "SSTools";

        /// <summary>
        /// State written to the log once the ribbon customization has been read again.
        /// </summary>
        public static readonly string UPDATE_COMPLETE = "UpdateComplete";
    }
}
