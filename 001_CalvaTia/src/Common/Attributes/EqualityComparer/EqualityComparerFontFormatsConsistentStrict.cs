/*
 * Judges two FontFormats by FontFormats.IsConsistent with the first argument's comparer.
 * GetHashCode throws NotSupportedException, so this comparer cannot back a HashSet, Dictionary or
 * Distinct.
 */
using System;
using System.Collections.Generic;
using CalvaTia.Common.Models;
using MelmeTor.Patterns;

namespace CalvaTia.Common.Attributes.EqualityComparer
{
  public class EqualityComparerFontFormatsConsistentStrict : Singleton<EqualityComparerFontFormatsConsistentStrict>, IEqualityComparer<object>
  {
    public EqualityComparerFontFormatsConsistentStrict()
    {
    }

    public bool Equals(object x, object y)
    {
      FontFormats f = (x as FontFormats);
      FontFormats g = (y as FontFormats);
      return FontFormats.IsConsistent(f, g, f.Comparer);
    }

    public int GetHashCode(object obj)
    {
      throw new NotSupportedException();
    }
  }
}
