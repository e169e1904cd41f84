/*
 * Compares boxed floats by the nearest whole multiple of 1/Denominator, and hashes that multiple
 * so values that compare equal share a hash.
 */
using System;
using System.Collections.Generic;

namespace CalvaTia.Common.Attributes.EqualityComparer
{
  /// <summary>
  /// Determines the equality of two floats by rounding them to whole multiples of 1/'denominator'
  /// </summary>
  public class EqualityComparerFloatFraction : IEqualityComparer<object>
  {
    public EqualityComparerFloatFraction(int denominator)
    {
      Denominator = denominator;
    }
 
    public bool Equals(object x, object y)
    {
      float value0 = (float)x;
      float value1 = (float)y;
      
      int fraction0 = GetFraction(value0);
      int fraction1 = GetFraction(value1);
      
      return fraction0.Equals(fraction1);
    }

    public int GetHashCode(object obj)
    {
      float value0 = (float)obj;
      
      return GetFraction(value0).GetHashCode();
    }
    
    private int GetFraction(float a)
    {
      // Convert.ToInt32 rounds halves to even. With denominator 4, 0.2 and 0.3 both give 1, and
      // 0.375 and 0.625 both give 2 (from 1.5 and 2.5). Products beyond the int range throw
      // OverflowException.
      return Convert.ToInt32(a * Denominator);
    }
    
    private int _denominator;
    private int Denominator {
      get { return _denominator; }
      set { _denominator = value; }
    }
  }
}
