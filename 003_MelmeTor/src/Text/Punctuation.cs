namespace MelmeTor.Text
{
    /// <summary>
    /// How a text ends: None (no closing mark), Punctuated ('.', ',' or ';'), Mixed (a neutral
    /// mark such as ':' or '?', an abbreviation, or whitespace only) or Other.
    /// </summary>
    public enum Punctuation
    {
        None,
        Punctuated,
        Mixed,
        Other
    }
}
