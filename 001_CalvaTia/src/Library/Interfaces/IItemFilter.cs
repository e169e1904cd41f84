/*
 * Creates the index filter for an item, in the form Find accepts as its filter.
 */
using CalvaTia.Library.Index;

namespace CalvaTia.Library.Interfaces
{
	public interface IItemFilter
	{
		FilterBase CreateFilter();
	}
}
