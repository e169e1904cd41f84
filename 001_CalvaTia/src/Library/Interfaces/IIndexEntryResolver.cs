/*
 * Produces one index entry on demand through Resolve.
 */
using CalvaTia.Library.Index;

namespace CalvaTia.Library.Interfaces
{
	public interface IIndexEntryResolver
	{
		IndexEntry Resolve();
	}
}
