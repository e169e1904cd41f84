/*
 * Compares enum values by their int value, so values of different enum types with the same number
 * are equal. Unboxing to int needs an int-based enum.
 */
using System.Collections.Generic;
using MelmeTor.Patterns;

namespace CalvaTia.Common.Attributes.EqualityComparer
{
  public class EqualityComparerEnum : Singleton<EqualityComparerEnum>, IEqualityComparer<object>
  {
    public EqualityComparerEnum()
    {
    }

    public bool Equals(object x, object y)
    {
      return ((int)y == (int)x);
    }

    public int GetHashCode(object obj)
    {
      return obj.GetHashCode();
    }
  }
}
