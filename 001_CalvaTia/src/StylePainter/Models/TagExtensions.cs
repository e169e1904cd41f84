using CalvaTia.Common.Models;
using Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.StylePainter.Models
{
    /// <summary>
    /// Tag reads and writes in the form x.Has&lt;T&gt;() (see Tag).
    /// </summary>
    public static class TagExtensions
    {
        public static bool Has<T>(this Presentation presentation) where T : Tag, new()
        {
            return Tag.Has<T>(presentation);
        }

        /// <summary>
        /// A new T when the presentation has no such tag.
        /// </summary>
        public static T Load<T>(this Presentation presentation) where T : Tag, new()
        {
            return Tag.Load<T>(presentation);
        }

        public static bool Has<T>(this Shape shape) where T : Tag, new()
        {
            return Tag.Has<T>(shape);
        }

        public static void Delete<T>(this Shape shape) where T : Tag, new()
        {
            Tag.Remove<T>(shape);
        }
    }
}
