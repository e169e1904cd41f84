/*
 * Treats two hyphenations as equal when their hyphenated words match in count and order, ignoring
 * case under the current culture.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelmeTor.Patterns;
using CalvaTia.Common.Models;

namespace CalvaTia.Common.Attributes.EqualityComparer
{
  public class EqualityComparerHyphenationHyphenatedWord : Singleton<EqualityComparerHyphenationHyphenatedWord>, IEqualityComparer<object>
  {
    public EqualityComparerHyphenationHyphenatedWord()
    {
    }
    
    public bool Equals(object x, object y)
    {
      Hyphenation t0 = x as Hyphenation;
      Hyphenation t1 = y as Hyphenation;
      return t0.HyphenatedWord.SequenceEqual(t1.HyphenatedWord, StringComparer.CurrentCultureIgnoreCase);
    }

    public int GetHashCode(object obj)
    {
      // Folds word hashes from 0 as (hash * 397) ^ word hash, using the same case-insensitive
      // comparer so case variants hash alike. Word order changes the result, and an empty list
      // hashes to 0.
      return (obj as Hyphenation).HyphenatedWord.Aggregate(0, (a, b) => a * 397 ^ StringComparer.CurrentCultureIgnoreCase.GetHashCode(b));
    }
  }
}
