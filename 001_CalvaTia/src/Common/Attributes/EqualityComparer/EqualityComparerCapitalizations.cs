/*
 * Treats two capitalization settings as equal when both are Ignore, or when they share at least
 * one flag bit.
 */
using MelmeTor.Patterns;
using MelmeTor.Text;
using System.Collections.Generic;
using MelmeTor;

namespace CalvaTia.Common.Attributes.EqualityComparer
{
  public class EqualityComparerCapitalizations : Singleton<EqualityComparerCapitalizations>, IEqualityComparer<object>
  {
    public EqualityComparerCapitalizations()
    {
    }
    
    public bool Equals(object x, object y)
    {
      StringCapitalization a = (StringCapitalization) x;
      StringCapitalization b = (StringCapitalization) y;
	  
      if (a == StringCapitalization.Ignore && b == StringCapitalization.Ignore)
      {
        return true;
      }
      else
      {
        // Any overlap counts, so a combined value A|B equals B alone, and it also equals A alone.
        return ( a & b) != 0;
      }
    }

    public int GetHashCode(object obj)
    {
      return obj.GetHashCode();
    }
  }
}
