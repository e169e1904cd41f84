using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace MelmeTor
{
    /// <summary>
    /// An IGrouping made from a key and its elements. Elements may be replaced; they are read
    /// each time the grouping is enumerated.
    /// </summary>
    public class Grouping<TKey, TElement> : IGrouping<TKey, TElement>
    {
        private IEnumerable<TElement> elements;

        public Grouping(TKey key, IEnumerable<TElement> elements)
        {
            Key = key;
            Elements = elements;
        }

        public TKey Key { get; private set; }

        /// <summary>
        /// Null is stored as an empty sequence.
        /// </summary>
        public IEnumerable<TElement> Elements
        {
            get { return elements; }
            set { elements = value ?? Enumerable.Empty<TElement>(); }
        }

        public IEnumerator<TElement> GetEnumerator()
        {
            return Elements.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
