/*
 * A singleton extractor that takes the first presentation among the items and returns all its
 * shapes, with child shapes appended, as one unit of interest. Without a presentation it returns
 * an empty unit.
 */
using CalvaTia.Common.Interfaces;
using MelmeTor;
using System.Collections.Generic;
using System.Linq;

namespace CalvaTia.Proofing.Rules.Extractors
{
	public class ExtractorAllShapes:MelmeTor.Patterns.Singleton<ExtractorAllShapes>, IExtractor
	{
		public ExtractorAllShapes()
		{
		}

		public IEnumerable<IEnumerable<object>> Extract(IEnumerable<object> items)
		{
			var p = items.OfType<IPresentation>().FirstOrDefault();
			if(MelmeTor.Utils.IsNotNull(p))
			{
				return p
					.AllShapes
					.AppendChildShapes()
					.SingleUnitOfInterest();
			}
			return ExtractorExtensions.EmptyUnitOfInterest();
		}
	}
}
