namespace CalvaTia.Common.Resources.Strings
{
    /// <summary>
    /// Format strings for showing values.
    /// </summary>
    public static class Strings
    {
        /// <summary>
        /// A point: {0} is X, {1} is Y.
        /// </summary>
        public static string FormatPointF { get { return "{0}, {1}"; } }
    }
}
