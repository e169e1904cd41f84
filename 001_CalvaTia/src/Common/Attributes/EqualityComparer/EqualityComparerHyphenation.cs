/*
 * Delegates to Hyphenation's own Equals and GetHashCode. A null or non-Hyphenation x or obj makes
 * the as-cast null, and the call throws NullReferenceException.
 */
using System;
using System.Collections.Generic;
using MelmeTor.Patterns;
using CalvaTia.Common.Models;

namespace CalvaTia.Common.Attributes.EqualityComparer
{
  public class EqualityComparerHyphenation : Singleton<EqualityComparerHyphenation>, IEqualityComparer<object>
  {
    public EqualityComparerHyphenation()
    {
    }
    
    public bool Equals(object x, object y)
    {
      return (x as Hyphenation).Equals(y as Hyphenation);
    }

    public int GetHashCode(object obj)
    {
      return (obj as Hyphenation).GetHashCode();
    }
  }
}
