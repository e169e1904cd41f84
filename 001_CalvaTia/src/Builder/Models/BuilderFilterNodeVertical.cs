/*
 * A BuilderFilterNode subtype that adds no behaviour of its own and passes its container and mode
 * to the base class.
 */
using CalvaTia.Library.Index;
using MelmeTor.Model;

namespace CalvaTia.Builder.Models
{
	public class BuilderFilterNodeVertical : BuilderFilterNode
	{

		public BuilderFilterNodeVertical(Container container, FilterMode mode)
			: base(container, mode)
		{ }

	}

}
