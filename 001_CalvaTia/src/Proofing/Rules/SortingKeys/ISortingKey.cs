/*
 * Derives a sort key object from a group of items.
 */
using System.Collections.Generic;

namespace CalvaTia.Proofing.Rules.SortingKeys
{
	public interface ISortingKey
	{
        object Key(IEnumerable<object> items);
	}
}
