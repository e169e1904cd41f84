using System.Collections.Generic;
using System.Linq;
using MelmeTor;
using MelmeTor.Patterns;


namespace CalvaTia.Proofing.Rules.Groupers
{
    /// <inheritdoc />
    /// <summary>
    /// Groups shapes into one group as is.
    /// </summary>
    public partial class GrouperNone : Singleton<GrouperNone>, IGrouper
    {
        IEnumerable<IGrouping<GrouperContext, object>> GroupLazy(GrouperContext context, IEnumerable<object> enumerable)
        {
            // Everything goes into a single group with a null key, so callers must accept a null
            // GrouperContext. An empty input still yields one empty group.
            yield return new Grouping<GrouperContext, object>(null, enumerable);
        }
    }
}
