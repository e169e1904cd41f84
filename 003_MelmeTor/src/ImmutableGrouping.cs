using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace MelmeTor
{
    /// <summary>
    /// An IGrouping whose elements are copied when it is made, so later changes to the source
    /// do not show in it.
    /// </summary>
    public class ImmutableGrouping<TKey, TElement> : IGrouping<TKey, TElement>
    {
        private readonly TElement[] elements;

        public ImmutableGrouping(TKey key, IEnumerable<TElement> elements)
        {
            Key = key;
            this.elements = elements == null ? new TElement[0] : elements.ToArray();
        }

        public TKey Key { get; private set; }

        public IEnumerator<TElement> GetEnumerator()
        {
            return ((IEnumerable<TElement>)elements).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
