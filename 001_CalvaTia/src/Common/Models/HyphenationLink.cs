namespace CalvaTia.Common.Models
{
    public enum HyphenationLink
    {
        None,
        WhiteSpace,
        Hyphen
    }
}
