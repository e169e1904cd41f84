/*
 * Does arithmetic on four-sided margins, side by side. Scale multiplies each side by the factor,
 * and Subtract takes value0 minus value1 per side. Subtract returns the shared INVALID margins of
 * -1 on every side when either argument is null or not a Margins. Results print through
 * ConverterToString.
 */
using CalvaTia.Common.Interfaces;
using Models = CalvaTia.Common.Models;
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Patterns;

namespace CalvaTia.Common.Attributes
{
  public class CalculatorMargins : Singleton<CalculatorMargins>, ICalculator
  {
    public CalculatorMargins()
    {
      // Only the visual converter is set; ValueToFloatConverter keeps its default null.
      ValueToVisualConverter = Singleton<ConverterToString>.Instance;
    }

    public static Models.Margins INVALID = new Models.Margins(-1.0f, -1.0f, -1.0f, -1.0f);
    
    /// <summary>
    /// value is the scale factor applied to all four sides, e.g. (10, 5, 10, 5) scaled by 0.5 gives
    /// (5, 2.5, 5, 2.5).
    /// </summary>
    public object Scale(object value0, float value)
    {
      Models.Margins t0 = value0 as Models.Margins;
      return new Models.Margins(t0.Left * value,
                                t0.Top * value,
                                t0.Right * value,
                                t0.Bottom * value);
    }

    public object Subtract(object value0, object value1)
    {
      Models.Margins t0 = (value0 as Models.Margins);
      Models.Margins t1 = (value1 as Models.Margins);
      
      if (Utils.IsNotNull(t0) && Utils.IsNotNull(t1))
      {
          // Each side is value0 minus value1, e.g. (10, 5, 10, 5) minus (8, 5, 6, 5) is (2, 0, 4,
          // 0).
          return new Models.Margins(t0.Left - t1.Left,
                                    t0.Top - t1.Top,
                                    t0.Right - t1.Right,
                                    t0.Bottom - t1.Bottom);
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
