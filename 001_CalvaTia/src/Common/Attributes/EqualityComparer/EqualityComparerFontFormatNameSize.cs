/*
 * Adapts FontFormat.ComparerNameSize to object arguments. Both are cast with as, so a
 * non-FontFormat reaches that comparer as null, and hashing uses the same comparer to match
 * equality.
 */
using CalvaTia.Common.Models;
using MelmeTor.Patterns;
using System.Collections.Generic;

namespace CalvaTia.Common.Attributes.EqualityComparer
{
  public class EqualityComparerFontFormatNameSize : Singleton<EqualityComparerFontFormatNameSize>, IEqualityComparer<object>
  {
    public EqualityComparerFontFormatNameSize()
    {
    }

    public bool Equals(object x, object y)
    {
      return Singleton<FontFormat.ComparerNameSize>.Instance.Equals(x as FontFormat, y as FontFormat);
    }

    public int GetHashCode(object obj)
    {
      return Singleton<FontFormat.ComparerNameSize>.Instance.GetHashCode(obj as FontFormat);
    }
  }
}
