/*
 * Sorting keys over item collections: one yields the number of items, the other the total word
 * count of the TextRun items, skipping any other item type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelmeTor.Extensions;
using CalvaTia.Common.Models;

namespace CalvaTia.Proofing.Rules.SortingKeys
{
	public class SortingKeyCount : ISortingKey
	{
		public Object Key(IEnumerable<Object> items)
		{
			return items.Count();
		}
	}

	public class SortingKeyWordCount : ISortingKey
	{
		public Object Key(IEnumerable<Object> items)
		{
			return items.OfType<TextRun>().Select(run => run.Text.CountWords()).Sum();
		}
	}
}
