using System.Collections.Generic;

namespace CalvaTia.Common.Interfaces
{
	/// <summary>
	/// Links shapes of a presentation to the shapes that act as their placeholders.
	/// </summary>
	public interface IPlaceholderFinder
	{
		/// <summary>
		/// Pairs with the shape as key and its placeholder as value.
		/// </summary>
		IEnumerable<KeyValuePair<IShape, IShape>> FindShapePlaceholderLinks(IPresentation presentation);
	}
}
