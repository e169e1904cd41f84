/*
 * Does arithmetic on line weights. Scale multiplies the weight's Value by the factor, and Subtract
 * returns value0 minus value1, e.g. 2.5 and 1 give 1.5. Subtract falls back to INVALID when either
 * argument is missing.
 */
using CalvaTia.Common.Interfaces;
using Models = CalvaTia.Common.Models;
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Patterns;

namespace CalvaTia.Common.Attributes
{
  public class CalculatorLineWeight : Singleton<CalculatorLineWeight>, ICalculator
  {
    public CalculatorLineWeight()
    {
    }
    
    /// <summary>
    /// A single shared instance with value -1, returned by every subtraction whose arguments fail
    /// the null check.
    /// </summary>
    public static Models.LineWeight INVALID = new Models.LineWeight(-1.0f);

    public object Scale(object value0, float scale)
    {
      // If value0 is null or not a LineWeight, the as-cast gives null and .Value throws
      // NullReferenceException.
      return new Models.LineWeight((value0 as Models.LineWeight).Value * scale);
    }

    public object Subtract(object value0, object value1)
    {
      Models.LineWeight t0 = (value0 as Models.LineWeight);
      Models.LineWeight t1 = (value1 as Models.LineWeight);
      
      if (Utils.IsNotNull(t0) && Utils.IsNotNull(t1))
      {
          return new Models.LineWeight(t0.Value - t1.Value);
      }
      else
      {
        return INVALID;
      }
    }

    public IConverter ValueToVisualConverter { get; private set; }
    public IConverter ValueToFloatConverter { get; private set; }
  }
}
