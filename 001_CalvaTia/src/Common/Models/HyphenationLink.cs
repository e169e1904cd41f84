namespace CalvaTia.Common.Models
{
    public enum HyphenationLink
    {
        None,
        WhiteSpace,
        Hyphen,
        // Links computed from a run's text: a fragment joined to the next one, or one that ends
        // in its own hyphen ("well-").
        Regular,
        Dependent
    }
}
