/*
 * Groups items under a GrouperContext, filters items by a context, and merges several contexts
 * into one through Join.
 */
using System.Collections.Generic;
using System.Linq;

namespace CalvaTia.Proofing.Rules.Groupers
{
	public interface IGrouper
	{	
		IEnumerable<IGrouping<GrouperContext,object>> Group(IEnumerable<object> items);
		IEnumerable<object> Filter(IEnumerable<object> items, GrouperContext context);
		GrouperContext Join(IEnumerable<GrouperContext> context);
	}
}
