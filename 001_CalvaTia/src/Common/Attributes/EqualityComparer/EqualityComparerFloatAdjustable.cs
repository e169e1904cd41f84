/*
 * Compares boxed floats after rounding both to a fixed number of decimals. It hashes the rounded
 * value, so values that compare equal share a hash.
 */
using System;
using System.Collections.Generic;

namespace CalvaTia.Common.Attributes.EqualityComparer
{
  /// <summary>
  /// Determines the equality of two floats by rounding according to the 'precision' decimals
  /// </summary>
  public class EqualityComparerFloatAdjustable : IEqualityComparer<object>
  {
    public EqualityComparerFloatAdjustable(int numDecimalPlaces)
    {
      NumDecimalPlaces = numDecimalPlaces;
    }
    
    public bool Equals(object x, object y)
    {
      float value0 = (float)x;
      float value1 = (float)y;
      
      float rounded0 = RoundForEquality(value0);
      float rounded1 = RoundForEquality(value1);
      
      return rounded0.Equals(rounded1);
    }

    public int GetHashCode(object obj)
    {
      float value0 = (float)obj;
      
      return RoundForEquality(value0).GetHashCode();
    }
    
    public float RoundForEquality(float value)
    {
      // The float widens to double before rounding, and midpoints go away from zero. With 2
      // decimals, 0.125 becomes 0.13, while 1.005f, stored just below 1.005, becomes 1.0. Decimals
      // outside 0 to 15 make Math.Round throw.
      return (float)Math.Round(value, NumDecimalPlaces, MidpointRounding.AwayFromZero);
    }
    
    private int _numDecimalPlaces;
    private int NumDecimalPlaces {
      get { return _numDecimalPlaces; }
      set { _numDecimalPlaces = value; }
    }
  }
}
