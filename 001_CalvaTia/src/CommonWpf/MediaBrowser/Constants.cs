namespace CalvaTia.CommonWpf.MediaBrowser
{
    public static class Constants
    {
        /// <summary>
        /// Name of the shape tag that holds the id of a picture inserted as a link.
        /// </summary>
        public static readonly string TAG_PICTURE_LINKEDID = "PICTURE_LINKEDID";
    }
}
