namespace CalvaTia.Proofing.resources
{
    /// <summary>
    /// Fixed strings of the proofing texts.
    /// </summary>
    public static class Strings
    {
        /// <summary>
        /// Separates the entries of a list in a warning's details, one entry a line.
        /// </summary>
        public static string NewLine { get { return MelmeTor.Text.Environment.NewLineUnix; } }
    }
}
