using System.Collections.Generic;
using System.Linq;

namespace MelmeTor.Collections.Generic
{
    /// <summary>
    /// A dictionary holding a set of values per key; the indexer gives the key's set.
    /// </summary>
    public class MultiValueDictionary<TKey, TValue> : Dictionary<TKey, HashSet<TValue>>
    {
        /// <summary>
        /// Adds value to key's set, creating the set on first use; a value already in the set is
        /// not added twice.
        /// </summary>
        public void Add(TKey key, TValue value)
        {
            HashSet<TValue> values;
            if (!TryGetValue(key, out values))
            {
                values = new HashSet<TValue>();
                base.Add(key, values);
            }
            values.Add(value);
        }

        public bool ContainsValue(TValue value)
        {
            return Values.Any(values => values.Contains(value));
        }

        public bool ContainsValue(TKey key, TValue value)
        {
            HashSet<TValue> values;
            return TryGetValue(key, out values) && values.Contains(value);
        }

        /// <summary>
        /// Removes value from key's set, and the key once its set is empty.
        /// </summary>
        public bool Remove(TKey key, TValue value)
        {
            HashSet<TValue> values;
            if (!TryGetValue(key, out values) || !values.Remove(value)) return false;
            if (values.Count == 0) Remove(key);
            return true;
        }

        /// <summary>
        /// The key's values, or an empty set when the key is absent.
        /// </summary>
        public IEnumerable<TValue> GetValues(TKey key)
        {
            HashSet<TValue> values;
            return TryGetValue(key, out values) ? values : Enumerable.Empty<TValue>();
        }
    }
}
