using System;

namespace MelmeTor.Patterns.Filtering
{
    /// <summary>
    /// An IFilter given by a predicate.
    /// </summary>
    public class FilterFunc<T> : IFilter<T>
    {
        private readonly Func<T, bool> predicate;

        public FilterFunc(Func<T, bool> predicate)
        {
            if (predicate == null) throw new ArgumentNullException("predicate");
            this.predicate = predicate;
        }

        public bool IsContained(T item)
        {
            return predicate(item);
        }
    }
}
