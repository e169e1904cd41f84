/*
 * Does arithmetic on boxed floats: Scale multiplies by the factor, and Subtract gives value0 minus
 * value1, e.g. 3.5 and 1 give 2.5.
 */
using CalvaTia.Common.Interfaces;
using MelmeTor.Model;
using MelmeTor.Patterns;

namespace CalvaTia.Common.Attributes
{
  public class CalculatorFloat : Singleton<CalculatorFloat>, ICalculator
  {
    public CalculatorFloat()
    {
    }

    public object Scale(object value0, float scale)
    {
      // The unbox needs an exact boxed float; a boxed double or int throws InvalidCastException.
      return (float)value0 * scale;
    }

    public object Subtract(object value0, object value1)
    {
      return (float)value0 - (float)value1;
    }

    public IConverter ValueToVisualConverter { get; private set; }
    public IConverter ValueToFloatConverter { get; private set; }
  }
}
