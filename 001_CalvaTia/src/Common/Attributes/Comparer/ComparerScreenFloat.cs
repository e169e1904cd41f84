/*
 * Orders boxed floats by the sign of their difference, e.g. 1.5 against 2 gives -1. A NaN
 * difference makes Math.Sign throw ArithmeticException.
 */
using System;
using System.Collections.Generic;
using MelmeTor.Patterns;

namespace CalvaTia.Common.Attributes.Comparer
{
  public class ComparerScreenFloat : Singleton<ComparerScreenFloat>, IComparer<object>
  {
    public ComparerScreenFloat()
    {
    }

    public int Compare(object o0, object o1)
    {
      float value0 = (float)o0;
      float value1 = (float)o1;
      return Math.Sign(value0 - value1);
    }
  }
}
