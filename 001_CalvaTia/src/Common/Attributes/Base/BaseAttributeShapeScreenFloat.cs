/*
 * Base for shape attributes that hold a float screen measure. The constructor installs
 * float-specific comparers, a string converter, an ordering comparer, and the nested Calculator
 * and Reformater singletons. Has accepts shapes outside SmartArt and, unless AllowRotation is set,
 * only unrotated ones.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using CalvaTia.Common.Attributes.Comparer;
using CalvaTia.Common.Attributes.EqualityComparer;
using CalvaTia.Common.Converters;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Patterns;
using MelmeTor.Math;

namespace CalvaTia.Common.Attributes.Base
{
	public abstract class BaseAttributeShapeScreenFloat : BaseAttributeShape
	{
		/// <summary>
		/// This is a public static field, so changing it affects the difference display and
		/// reformatting for every derived attribute.
		/// </summary>
		public static int MAX_DECIMALS = 4;

		#region constructor

		protected BaseAttributeShapeScreenFloat(Container container, bool isReadOnly):
			base(container, typeof(float), isReadOnly)
		{
			this.ValueEqualityComparerEquals = EqualityComparerScreenFloat.Instance;
			this.ValueEqualityComparerEqualsConsistent = EqualityComparerScreenFloat.Instance;
			this.ValueEqualityComparerSimilar = new EqualityComparerScreenFloatRange();
			this.ValueToVisualConverter = ConverterScreenFloatToString.Instance;
			this.ValueComparer = ComparerScreenFloat.Instance;
			this.ValueCalculator = Calculator.Instance;
			this.ValueReformater = Reformater.Instance;
        }

		#endregion

		#region accessors

		public bool AllowRotation { get; set; }

        #endregion

        #region methods

        public override bool Has(IShape shape)
		{
			if (base.Has(shape)) {
				// AllowRotation defaults to false, so a shape with any nonzero rotation is
				// rejected until the flag is set.
				if (AllowRotation || shape.Rotation == 0) {
					return shape.ParentType != ParentType.SmartArt;
				}
			}
			return false;
		}

		#endregion

		#region inner classes

		public class Calculator : Singleton<Calculator>, ICalculator 
		{
            public Calculator() 
            {
                this.ValueToVisualConverter = DifferenceToVisualConverter.Instance;
                this.ValueToFloatConverter = ConverterNeutral.Instance;
			}

			public object Scale(object value0, float scale)
			{
				// Values are unboxed with (float), so they must be boxed floats; a boxed double or
				// int throws InvalidCastException.
				return (float)value0 * scale;
			}

			public object Subtract(object value0, object value1) 
			{
				return (float)value0 - (float)value1;
			}

			public IConverter ValueToVisualConverter { get; private set; }

			public IConverter ValueToFloatConverter { get; private set; }
        }

		public class DifferenceToVisualConverter : Singleton<DifferenceToVisualConverter>, IConverter<object, object> 
		{
            public object Convert(object value)
            {
                var v = (float)value;
                int decimals = MathUtils.NumSignificantDecimals(v, 0, MAX_DECIMALS);
                // The text is 'signed ' followed by v in US number format, using the decimal count
                // that MathUtils reports for v against 0.
                return string.Format("signed {0}", MathUtils.ToStringUS(v, decimals));
            }

            public Type SupportedType()
            {
                return typeof(float);
            }
		}

        public class Reformater : Singleton<Reformater>, IValueReformater
        {
			public IEnumerable<object> Reformat(IEnumerable<object> values)
			{
                int decimals = 0;
                // Each pair from JoinSelf that holds two different values can raise the shared
                // decimal count; equal pairs are skipped, and an empty input leaves the count at
                // 0.
                foreach (var f in values.Cast<float>().JoinSelf((v0, v1) => Tuple.Create(v0, v1))) {
                    if (!f.Item1.Equals(f.Item2)) {
                        decimals = Math.Max(MathUtils.NumSignificantDecimals(f.Item1, f.Item2, MAX_DECIMALS), decimals);
                    }
                }
                // Every value is formatted with that single decimal count, so all the strings
                // share one precision; values is enumerated twice and must support that.
                return values.Select(f => MathUtils.ToStringUS((float)(f), decimals)).ToArray();
			}
        }

		#endregion
    }
}
