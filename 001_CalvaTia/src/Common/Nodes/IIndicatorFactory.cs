/*
 * Produces zero or more screen indicators for one output node.
 */
using System.Collections.Generic;

namespace CalvaTia.Common.Nodes
{
	public interface IIndicatorFactory
	{
		IEnumerable<ScreenIndicator> Create(OutputNode node);
	}
}
