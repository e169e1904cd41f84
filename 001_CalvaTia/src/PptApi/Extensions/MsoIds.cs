namespace CalvaTia.PptApi.Extensions
{
    /// <summary>
    /// Ids (idMso) of the host's built-in commands that the add-in runs through
    /// CommandBars.ExecuteMso, and the text keys built from them.
    /// </summary>
    public static class MsoIds
    {
        public const string Undo = "Undo";
        public const string PasteSourceFormatting = "PasteSourceFormatting";
        public const string FileNew = "FileNew";
        public const string FileSave = "FileSave";
        public const string FileSaveAs = "FileSaveAs";

        public const string PictureCrop = "PictureCrop";
        public const string PicturesCompress = "PicturesCompress";
        public const string Group = "ObjectsGroup";
        public const string Ungroup = "ObjectsUngroup";
        public const string LineStylesDialog = "LineStylesDialog";
        public const string SectionMergeWithPrevious = "SectionMergeWithPrevious";
        public const string ViewThumbnailViewPowerPoint = "ViewThumbnailViewPowerPoint";

        /// <summary>
        /// The shape ids all start with ShapePrefix, which titles strip to get the shape's name.
        /// </summary>
        public const string ShapePrefix = "Shape";
        public const string ShapeRectangle = ShapePrefix + "Rectangle";
        public const string ShapeRoundedRectangle = ShapePrefix + "RoundedRectangle";
        public const string ShapeOval = ShapePrefix + "Oval";
        public const string ShapeStraightConnector = ShapePrefix + "StraightConnector";
        public const string ShapeElbowConnector = ShapePrefix + "ElbowConnector";

        public const string SendToBack = "ObjectSendToBack";
        public const string BringToFront = "ObjectBringToFront";
        public const string SendBackward = "ObjectSendBackward";
        public const string BringForward = "ObjectBringForward";

        public const string RotateRight = "ObjectRotateRight90";
        public const string RotateLeft = "ObjectRotateLeft90";
        public const string FlipVertical = "ObjectFlipVertical";
        public const string FlipHorizontal = "ObjectFlipHorizontal";
        public const string RotationOptionsDialog = "ObjectRotationOptionsDialog";

        /// <summary>
        /// The language dialog has another id in PowerPoint 2007 than in later versions.
        /// </summary>
        public const string SpellingLanguageMso2007 = "SetLanguage";
        public const string SpellingLanguageMso2010 = "SetProofingLanguage";

        /// <summary>
        /// Text keys: the title of the language menu entry, and the format that makes a command's
        /// title key from its id.
        /// </summary>
        public const string SpellingLanguage = "SpellingLanguage";
        public const string CommandText = "Mso{0}";
    }
}
