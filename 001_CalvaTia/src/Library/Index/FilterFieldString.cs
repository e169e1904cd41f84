/*
 * Turns a field and value pair into a Lucene query, choosing the form of the query from the index
 * layout's column for that field.
 */
namespace CalvaTia.Library.Index
{
    using System.Linq;
    using Lucene.Net.Index;
    using Lucene.Net.QueryParsers.Classic;
    using Lucene.Net.Search;
    using Lucene.Net.Util;
    using MelmeTor.Model;

    public class FilterFieldString : FilterFieldBase<string>
    {
        public FilterFieldString(Container container) : this(container, null, null)
        {
        }

        public FilterFieldString(Container container, string field, string value) 
            : base(container, field, value)
        {
        }

        public override Query ToQuery(LuceneEngine engine)
        {
            var fieldName = Field;

            var fieldValue = QueryParser.Escape(Value);

            // The layout entry for the field must be a string column; otherwise the as cast yields
            // null and reading IsAnalyzed throws.
            var isAnalyzed = (engine.Layout[fieldName] as IndexLayout.IndexColumnString).IsAnalyzed;
            if (!isAnalyzed) {
                // A field that is not analyzed is matched against the raw, unescaped value as one
                // exact term.
                return new TermQuery(new Term(fieldName, Value));
            }

            var containsWildcard = fieldValue.Any(LuceneEngine.Tokenizer.IsToken);
            if (containsWildcard) {
                return engine.FieldQueryParser(fieldName).Parse(SearchTermBuilder.QuotePhrase(fieldValue));
            }
            else {
                return new WildcardQuery(new Term(fieldName, "*"));
            }
        }
    }
}
