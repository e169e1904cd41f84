using CalvaTia.Common.Models;

namespace CalvaTia.StylePainter.Models
{
    /// <summary>
    /// Marks a shape that came from a style layout; it is removed once the style is applied.
    /// </summary>
    public class StyleLayoutTag : Tag
    {
        public static readonly string TAG = "#styleLayout";

        public StyleLayoutTag() : base(TAG)
        {
        }
    }
}
