/*
 * Two FontFormats objects are equal when their own Equals says so. A null or non-FontFormats x
 * throws NullReferenceException, and hashing uses the object's GetHashCode.
 */
using CalvaTia.Common.Models;
using MelmeTor.Patterns;
using System.Collections.Generic;

namespace CalvaTia.Common.Attributes.EqualityComparer
{
  public class EqualityComparerFontFormats : Singleton<EqualityComparerFontFormats>, IEqualityComparer<object>
  {
    public EqualityComparerFontFormats()
    {
    }

    public bool Equals(object x, object y)
    {
      FontFormats t0 = x as FontFormats;
      FontFormats t1 = y as FontFormats;
      return t0.Equals(t1);
    }

    public int GetHashCode(object obj)
    {
      return obj.GetHashCode();
    }
  }
}
