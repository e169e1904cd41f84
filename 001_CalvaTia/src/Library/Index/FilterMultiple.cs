/*
 * Builds one Lucene query from a list of filters: each filter becomes its own query, added as an
 * optional clause.
 */
namespace CalvaTia.Library.Index
{
    using System;
    using Lucene.Net.Search;
    using MelmeTor.Model;

    public enum FilterMultipleCriteria
    {
        /// <summary>At least one of the filters matches.</summary>
        Any
    }

    /// <summary>
    /// Combines several filters under one criterion.
    /// </summary>
    public class FilterMultiple : FilterBase
    {
        public FilterMultiple(Container container) : base(container)
        {
            // Filters starts empty rather than null; with no filters the BooleanQuery has no
            // clauses and matches nothing.
            Filters = new FilterBase[0];
        }

        public FilterMultipleCriteria Criteria { get; set; }
        public FilterBase[] Filters { get; set; }

        public override Query ToQuery(LuceneEngine engine)
        {
            // Any is the only criterion handled; any other value throws NotSupportedException
            // naming the criterion.
            if (Criteria != FilterMultipleCriteria.Any)
                throw new NotSupportedException(Criteria.ToString());
            var query = new BooleanQuery();
            foreach (var filter in Filters)
                query.Add(filter.ToQuery(engine), Occur.SHOULD);
            return query;
        }
    }
}
