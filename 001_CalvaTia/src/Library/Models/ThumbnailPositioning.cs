namespace CalvaTia.Library.Models
{
    public static class ThumbnailPositioning
    {
        /// <summary>
        /// Preference (a RectF) with the place of the slide thumbnails inside the library previews.
        /// </summary>
        public static readonly string PREFERENCE_KEY_THUMBNAIL_OFFSET = "ThumbnailOffset";
    }
}
