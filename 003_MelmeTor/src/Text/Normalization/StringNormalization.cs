namespace MelmeTor.Normalization
{
    /// <summary>
    /// The characters text is normalized to where several code points mean the same thing.
    /// </summary>
    public static class StringNormalization
    {
        /// <summary>
        /// U+2010 HYPHEN, the typographic hyphen that joins the parts of a word.
        /// </summary>
        public const char DefaultWordHyphen = '\u2010';

        /// <summary>
        /// U+2011 NON-BREAKING HYPHEN, a hyphen a line is never broken after.
        /// </summary>
        public const char DefaultNonBreakingHyphen = '\u2011';
    }
}
