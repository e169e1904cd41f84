namespace CalvaTia.Common.Models
{
    public static class FontEmphasisLevel
    {
        extension(FontEmphasis emphasis)
        {
            /// <summary>
            /// How strongly a text is emphasised: the number of emphasis flags set, 0 for Clean;
            /// null for None, where nothing is known about the emphasis.
            /// </summary>
            public int? Level
            {
                get { return emphasis == FontEmphasis.None ? (int?)null : (emphasis & ~FontEmphasis.Clean).CountFlags(); }
            }
        }
    }
}
