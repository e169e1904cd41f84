using System.Collections.Generic;

namespace MelmeTor.Patterns.Filtering
{
    /// <summary>
    /// Lets the whole sequence pass unchanged.
    /// </summary>
    public class SequenceFilterNeutral<T> : Singleton<SequenceFilterNeutral<T>>, ISequenceFilter<T>
    {
        public IEnumerable<T> Filter(IEnumerable<T> sequence)
        {
            return sequence;
        }
    }
}
