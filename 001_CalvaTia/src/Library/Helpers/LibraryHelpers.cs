using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CalvaTia.Library.Interfaces;
using CalvaTia.Library.Publishing;
using Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.Library.Helpers
{
    /// <summary>
    /// A pair of values.
    /// </summary>
    public class Box<T1, T2>
    {
        public Box(T1 item1, T2 item2)
        {
            Item1 = item1;
            Item2 = item2;
        }

        public T1 Item1 { get; private set; }

        public T2 Item2 { get; private set; }
    }

    public static class LibraryHelpers
    {
        public static TValue Get<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue)
        {
            TValue value;
            return dictionary.TryGetValue(key, out value) ? value : defaultValue;
        }

        /// <summary>
        /// Position of the very object in the array, -1 when it is not there.
        /// </summary>
        public static int IndexOfRef<T>(this T[] items, T item) where T : class
        {
            return Array.FindIndex(items, a => ReferenceEquals(a, item));
        }

        /// <summary>
        /// True when the builder accepts the slides (as one group).
        /// </summary>
        public static bool Intersects(this IExportJobBuilder builder, IEnumerable<Slide> slides)
        {
            var group = slides as SlideGroup ?? new SlideGroup(slides.ToArray());
            var first = group.FirstOrDefault();
            return first != null && builder.AcceptsSlide((Presentation)first.Parent, group);
        }
    }
}
