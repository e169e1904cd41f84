using System.Collections.Generic;
using MelmeTor.Patterns;
using CalvaTia.Common.Models;

namespace CalvaTia.Common.Attributes.EqualityComparer
{
  /// <summary>
  /// Two colors are equal if their euclidean distance in the cube r,g,b <= 1.
  /// </summary>
  public class EqualityComparerColor : Singleton<EqualityComparerColor>, IEqualityComparer<object>
  {
    public EqualityComparerColor()
    {
    }
    
    /// <summary>
    /// Colours count as equal when their RGB distance is at most 1, so small rounding drift is
    /// ignored.
    /// </summary>
    public bool Equals(object x, object y)
    {
      return Models.Color.Distance(x as Models.Color, y as Models.Color) <= 1;
    }

    public int GetHashCode(object obj)
    {
      return obj.GetHashCode();
    }
  }
}
