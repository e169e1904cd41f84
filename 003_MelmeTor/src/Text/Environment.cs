namespace MelmeTor.Text
{
    /// <summary>
    /// Line breaks independent of the platform the code runs on.
    /// </summary>
    public static class Environment
    {
        /// <summary>
        /// The line feed, "\n".
        /// </summary>
        public const string NewLineUnix = "\n";
    }
}
