/*
 * Lets a typed IEqualityComparer<T> serve where an IEqualityComparer<object> is needed, by casting
 * both arguments to T.
 */
using System.Collections.Generic;

namespace CalvaTia.Common.Attributes.EqualityComparer
{
    public class AdapterEqualityComparer<T> : IEqualityComparer<object>
    {
        private IEqualityComparer<T> _comparer;
        
        public AdapterEqualityComparer(IEqualityComparer<T> comparer)
        {
            Comparer = comparer;
        }
    
        public bool Equals(object x, object y)
        {
          // Arguments of another type throw InvalidCastException. The Comparer can be replaced at
          // any time through its public setter.
          return Comparer.Equals((T)x, (T)y);
        }

        public int GetHashCode(object obj)
        {
          return Comparer.GetHashCode((T)obj);
        }


        public IEqualityComparer<T> Comparer {
            get { return _comparer; }
            set { _comparer = value; }
        }
    }

}
