/*
 * Matches a float field within 0.1 of the value: for 2.0 the range runs from 1.9 inclusive to 2.1
 * exclusive.
 */
namespace CalvaTia.Library.Index
{
    using Lucene.Net.Search;
    using MelmeTor.Model;

    public class FilterFieldFloat : FilterFieldBase<float>
    {
        public FilterFieldFloat(Container container, string field, float value) : base(container, field, value)
        {
        }

        public override Query ToQuery(LuceneEngine engine)
        {
            return NumericRangeQuery.NewSingleRange(Field, Value - 0.1f, Value + 0.1f, true, false);
        }
    }
}
