using System.Collections.Generic;
using MelmeTor.Math;
using Microsoft.Office.Core;

namespace CalvaTia.Common.Models {
    public static partial class TextRunUtils {
        /// <summary>
        /// True when the two ranges share at least one character.
        /// </summary>
        public static bool Intersect(Range<int> a, Range<int> b) {
            return Range<int>.Overlaps(a, b, false);
        }

        /// <summary>
        /// The parts (runs, paragraphs, lines...) of a text range. Office numbers them from 1:
        /// with useOneBased they are read as Item(1)..Item(Count), otherwise through the range's
        /// own enumerator.
        /// </summary>
        public static IEnumerable<TextRange2> ToEnumerable(this TextRange2 range, bool useOneBased) {
            if (useOneBased) {
                for (int i = 1; i <= range.Count; i++)
                    yield return range.Item(i);
            } else {
                foreach (TextRange2 item in range)
                    yield return item;
            }
        }
    }
}
