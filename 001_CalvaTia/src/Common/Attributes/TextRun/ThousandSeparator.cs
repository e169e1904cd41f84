namespace CalvaTia.Common.Attributes.TextRun
{
    /// <summary>
    /// The thousands separator a number is written with.
    /// </summary>
    public enum ThousandSeparator
    {
        None,
        Period,
        Comma,
        Unknown
    }
}
