/*
 * Configures a shape attribute whose value is a screen PointF. The constructor installs singleton
 * comparers for exact, consistent and similar equality, a position-to-text converter, a calculator
 * and a reformater. Calculator scales points, takes their difference, and hands out
 * DifferenceToVisualConverter to print such a difference. That converter and Reformater both pick
 * a decimal count with MathUtils.NumSignificantDecimals and the shared MAX_DECIMALS, then print
 * through the Strings.FormatPointF resource. Reformater turns a whole set of points into strings
 * that all use one common precision.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using CalvaTia.Common.Attributes.EqualityComparer;
using CalvaTia.Common.Converters;
using CalvaTia.Common.Extensions;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Resources.Strings;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Math;
using MelmeTor.Model;
using MelmeTor.Patterns;
using MelmeTor.Patterns.Filtering;
using CalvaTia.Common.Attributes;

namespace CalvaTia.Common.Attributes.Base
{
	public abstract class BaseAttributeShapeScreenPointF
    : BaseAttributeShape
  {
  	/// <summary>
  	/// Public and writable, so a change alters the value passed to MathUtils.NumSignificantDecimals
  	/// by both DifferenceToVisualConverter and Reformater on every later call.
  	/// </summary>
  	public static int MAX_DECIMALS = 4; 
  	
    protected BaseAttributeShapeScreenPointF(Container container, bool isReadOnly)
      : base(container, typeof(PointF), isReadOnly)
    {
      // The exact and consistency checks share EqualityComparerScreenPointF, while the similarity
      // check uses its own comparer. The typeof(PointF) passed to the base fixes the value type.
      ValueEqualityComparerEquals = Singleton<EqualityComparerScreenPointF>.Instance;
      ValueEqualityComparerEqualsConsistent = Singleton<EqualityComparerScreenPointF>.Instance;
      ValueEqualityComparerSimilar = Singleton<EqualityComparerScreenPointFSimilar>.Instance;
      ValueToVisualConverter = Singleton<ConverterPointFPositionToString>.Instance;
      ValueCalculator = Singleton<Calculator>.Instance;
      ValueReformater = Singleton<Reformater>.Instance;
    }
    
    public class Calculator : Singleton<Calculator>, ICalculator
    {
      public Calculator()
      {
        ValueToVisualConverter = Singleton<DifferenceToVisualConverter>.Instance;
        ValueToFloatConverter = Singleton<ConverterPointFToLength>.Instance;
      }

      public object Scale(object value0, float scale)
      {
        PointF t0 = value0 as PointF;
        return new PointF(t0.X * scale, t0.Y * scale);
      }

      public object Subtract(object value0, object value1)
      {
        PointF t0 = value0 as PointF;
        PointF t1 = value1 as PointF;
        // Returns value1 minus value0 per coordinate, e.g. (1, 2) and (4, 7) give (3, 5). A value
        // that is not a PointF becomes null, and the member access then throws.
        return new PointF(t1.X - t0.X, t1.Y - t0.Y);
      }

      public IConverter ValueToVisualConverter { get; private set; }
      public IConverter ValueToFloatConverter { get; private set; }
    }

    public class DifferenceToVisualConverter : Singleton<DifferenceToVisualConverter>, IConverter<object, object>
    {
      public DifferenceToVisualConverter()
      {
      }

      public object Convert(object value)
      {
        PointF t = value as PointF;
        // Both coordinates use the larger of the two decimal counts, so X and Y print with the
        // same precision.
        var decimals = Math.Max(MathUtils.NumSignificantDecimals(t.X, 0f, MAX_DECIMALS), MathUtils.NumSignificantDecimals(t.Y, 0f, MAX_DECIMALS));

        return string.Format(Strings.FormatPointF,
                             MathUtils.ToStringUS(t.X, decimals),
                             MathUtils.ToStringUS(t.Y, decimals));
      }

      public Type SupportedType()
      {
        return typeof(PointF);
      }
    }

    public class Reformater : Singleton<Reformater>, IValueReformater
    {
      public Reformater()
      {
      }

      public IEnumerable<object> Reformat(IEnumerable<object> values)
      {
      	// Stays 0 when there are fewer than two distinct points, so each point is then printed
      	// without decimals.
      	var maxDecimals = 0;
        foreach (var value in values.Cast<PointF>().JoinSelf((a, b) => Tuple.Create(a, b)))
        {
          // Pairs of equal points are skipped. For the other pairs the count is raised to what
          // NumSignificantDecimals reports for their X values and for their Y values.
          if (!value.Item1.Equals(value.Item2))
          {
            maxDecimals = MathUtils.Max(MathUtils.NumSignificantDecimals(value.Item1.X, value.Item2.X, MAX_DECIMALS),
                                        MathUtils.NumSignificantDecimals(value.Item1.Y, value.Item2.Y, MAX_DECIMALS),
                                        maxDecimals);
          }
        }
        // values is enumerated again here, so a lazy source runs twice. The result is an array of
        // formatted strings, one per point, all at the common precision.
        return values.Cast<PointF>().Select(a => string.Format(Strings.FormatPointF, 
                                                               MathUtils.ToStringUS(a.X, maxDecimals), 
                                                               MathUtils.ToStringUS(a.Y, maxDecimals))).ToArray();
      }
    }
  }
}
