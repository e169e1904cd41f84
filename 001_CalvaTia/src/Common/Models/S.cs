namespace CalvaTia.Common.Models
{
    /// <summary>
    /// Labels used when models write themselves as text ("Type: msoBulletNumbered ...").
    /// </summary>
    public static class S
    {
        public static class BulletFormat
        {
            public const string TheType = "Type";
            public const string TheFontName = "FontName";
            public const string TheCharacter = "Character";
            public const string TheRelativeSize = "RelativeSize";
            public const string TheColor = "Color";
        }
    }
}
