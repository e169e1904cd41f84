namespace CalvaTia.StylePainter.Models
{
    /// <summary>
    /// Ids of the style painter's icons.
    /// </summary>
    public static class Icons
    {
        public const string BrushPaint = "BrushPaint";
    }
}
