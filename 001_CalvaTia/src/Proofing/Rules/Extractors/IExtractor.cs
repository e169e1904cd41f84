using System.Collections.Generic;

namespace CalvaTia.Proofing.Rules.Extractors
{
	// groups items according to extraction
	public interface IExtractor
	{
		/// <summary>
		/// Returns one sequence of items for each group found by the extraction.
		/// </summary>
		IEnumerable<IEnumerable<object>> Extract(IEnumerable<object> items);
	}
}
