using MelmeTor;

namespace CalvaTia.Model
{
    /// <summary>
    /// A grouping of the given elements under a key.
    /// </summary>
    public class SimpleGroup<TKey, TElement> : Grouping<TKey, TElement>
    {
        public SimpleGroup(TKey key, params TElement[] elements)
            : base(key, elements)
        {
        }
    }
}
