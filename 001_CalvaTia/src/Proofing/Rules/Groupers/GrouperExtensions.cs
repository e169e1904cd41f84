using System;
using System.Collections.Generic;
using System.Linq;

namespace CalvaTia.Proofing.Rules.Groupers
{
    public static class GrouperExtensions
    {
        /// <summary>
        /// Same as Group.
        /// </summary>
        public static IEnumerable<IGrouping<GrouperContext, object>> Process(this IGrouper grouper, IEnumerable<object> items)
        {
            return grouper.Group(items);
        }

        /// <summary>
        /// Same as Join: one context for several groups merged into one.
        /// </summary>
        public static GrouperContext Merge(this IGrouper grouper, IEnumerable<GrouperContext> contexts)
        {
            return grouper.Join(contexts);
        }

        /// <summary>
        /// The filter of one context as a function of the items.
        /// </summary>
        public static Func<IEnumerable<object>, IEnumerable<object>> Filter(this IGrouper grouper, GrouperContext context)
        {
            return items => grouper.Filter(items, context);
        }
    }
}
