namespace MelmeTor.Application.Commands
{
    /// <summary>
    /// Ids of the colour commands that a configuration puts into the host's ribbon: the ids of
    /// the add-in's colour galleries, the host's built-in controls (idMso) and groups that they
    /// replace or follow, and the type names of the "no colour" commands that head a gallery.
    /// </summary>
    public static class RibbonIdConstants
    {
        // Ids of the add-in's colour commands; each gallery's title and item ids derive from them.
        public const string COMMAND_ID_SET_FONT_COLOR = "SetFontColor";
        public const string COMMAND_ID_SET_LINE_COLOR = "SetLineColor";
        public const string COMMAND_ID_SET_FILL_COLOR = "SetFillColor";

        // Type names of the commands created for the gallery's first ("no colour") entry: the
        // font picker of the Format tab, the line picker and the fill picker.
        public const string TAB_ID_FORMAT = "CommandColorFont";
        public const string PICKER_PARENT_ID_LINE_COLOR = "CommandColorOutline";
        public const string PICKER_PARENT_ID_FILL_COLOR = "CommandColorFill";

        // The host's built-in colour pickers (idMso) that the add-in's buttons replace.
        public const string BUTTON_ID_FONT_COLOR = "FontColorPicker";
        public const string BUTTON_ID_LINE_COLOR = "ShapeOutlineColorPicker";
        public const string BUTTON_ID_FILL_COLOR = "ShapeFillColorPicker";

        // The host's built-in groups (idMso) that hold the replaced pickers; a replacing button
        // is placed after (insertAfterMso) and labelled with its group's id.
        public const string GROUP_FONT_ID = "GroupFont";
        public const string GROUP_LINE_ID = "GroupDrawing";
        public const string GROUP_QUICKSTYLE_ID = "GroupQuickStyles";

        // Child command names that a gallery's separator redirects to.
        public const string COMMAND_PATH_FONT_COLOR = "CommandColorFont";
        public const string COMMAND_PATH_LINE_COLOR = "CommandColorOutline";

        public const string RIBBON_SCREEN_TIP_TEXT_COLOR = "Font Color";
        public const string RIBBON_SCREEN_TIP_LINE_COLOR = "Shape Outline";

        public const string GALLERY_ID_FONT_COLOR = "GalleryFontColor";
        public const string GALLERY_ID_LINE_COLOR = "GalleryLineColor";
        public const string GALLERY_ID_FILL_COLOR = "GalleryFillColor";
    }
}
