/*
 * Treats two FontFormats as compatible unless some indent level has entries in both and none in
 * common under the first argument's comparer. GetHashCode throws NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Models;
using MelmeTor.Patterns;

namespace CalvaTia.Common.Attributes.EqualityComparer
{
  public class EqualityComparerFontFormatsConsistentWeak : Singleton<EqualityComparerFontFormatsConsistentWeak>, IEqualityComparer<object>
  {
    public EqualityComparerFontFormatsConsistentWeak()
    {
    }

    public bool Equals(object x, object y)
    {
      FontFormats f = (x as FontFormats);
      FontFormats g = (y as FontFormats);
      
      var m = FontFormats.Combine(f, g, f.Comparer);

      // Indents come from the combined set, so an indent used by only one side is skipped. For
      // example, at one indent, f {A} and g {B} give false, while f {A} and g {A, B} give true.
      foreach (var indent in m.Indents().ToArray())
      {
        var f_all = f.AllByIndent(indent);
        var g_all = g.AllByIndent(indent);

        if (f_all.Any() && g_all.Any() && f_all.Intersect(g_all, f.Comparer).Count() == 0)
        {
          return false;
        }
      }

      return true;
    }

    public int GetHashCode(object obj)
    {
      throw new NotSupportedException();
    }
  }
}
