/*
 * Delegates equality to Utils.AreEqual and hashes with the object's own GetHashCode, which throws
 * NullReferenceException for a null argument.
 */
using System.Collections.Generic;
using MelmeTor;
using MelmeTor.Patterns;

namespace CalvaTia.Common.Attributes.EqualityComparer
{
  public class EqualityComparerEquals : Singleton<EqualityComparerEquals>, IEqualityComparer<object>
  {
    public EqualityComparerEquals()
    { }

    public bool Equals(object x, object y)
    {
      return Utils.AreEqual(x, y);
    }

    public int GetHashCode(object obj)
    {
      return obj.GetHashCode();
    }
  }
}
