/*
 * Filters a sequence of items against a serializable list of expressions; the parameterless
 * constructor starts with an empty list, and with no expressions Process returns every item.
 */
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Interfaces;
using MelmeTor.Serialization.Xml;

namespace CalvaTia.Proofing.Rules
{
    /// <summary>
    /// A pre-processing step that keeps only the items every expression supports and holds for.
    /// </summary>
    public class Filter : IItemProcessor
    {
        public Filter()
        {
            Items = Enumerable.Empty<IExpression>();
        }

        public Filter(params IExpression[] expressions)
        {
            Items = expressions;
        }

        [SerializeElements]
        public IEnumerable<IExpression> Items { get; set; }

        public IEnumerable<object> Process(IEnumerable<object> items)
        {
            var expressions = Items.ToArray();
            // Supports is checked first, so Evaluate only sees items it supports, and an
            // unsupported item is dropped. The array means the filtering runs during this call.
            return items.Where(item => expressions.All(e => e.Supports(item) && e.Evaluate(item).Result)).ToArray();
        }
    }
}
