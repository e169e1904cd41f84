/*
 * Turns a numeric field, a value and a tolerance into a Lucene query: ToQuery reads the settable
 * properties and, for Subset, returns an inclusive single-precision range query.
 */
namespace CalvaTia.Library.Index
{
    using System;
    using Lucene.Net.Search;
    using MelmeTor.Model;

    public enum FilterMathCriteria
    {
        /// <summary>The field's value lies within Value ± Delta.</summary>
        Subset
    }

    /// <summary>
    /// Matches a numeric field against a value with a tolerance.
    /// </summary>
    public class FilterMath : FilterBase
    {
        public FilterMath(Container container) : base(container)
        {
        }

        public string Field { get; set; }
        public float Value { get; set; }
        public float Delta { get; set; }
        public FilterMathCriteria Criteria { get; set; }

        public override Query ToQuery(LuceneEngine engine)
        {
            switch (Criteria)
            {
                case FilterMathCriteria.Subset:
                    // Both bounds are inclusive, so Value 10 and Delta 0.5 match 9.5 through 10.5.
                    // A negative Delta makes the lower bound exceed the upper one.
                    return NumericRangeQuery.NewSingleRange(Field, Value - Delta, Value + Delta, true, true);
                default:
                    throw new NotSupportedException(Criteria.ToString());
            }
        }
    }
}
