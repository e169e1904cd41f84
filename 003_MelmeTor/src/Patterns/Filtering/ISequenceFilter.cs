using System.Collections.Generic;

namespace MelmeTor.Patterns.Filtering
{
    /// <summary>
    /// Filters a whole sequence at once, so a decision may depend on the other items.
    /// </summary>
    public interface ISequenceFilter<T>
    {
        IEnumerable<T> Filter(IEnumerable<T> sequence);
    }
}
