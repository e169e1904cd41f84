/*
 * Groups library entries: it derives a grouping key for each entry, then derives breadcrumbs and a
 * filter from that key; a breadcrumb maps back to an item filter.
 */
using CalvaTia.Library.Index;

namespace CalvaTia.Library.Models
{
	public interface ILibraryGrouper
	{	
		object CreateGroupingKey(IndexEntry entry);
		object[] CreateBreadcrumbs(object groupingKey);
		FilterBase CreateFilter(object groupingKey);
		ItemFilter CreateBreadcrumbFilter(LibraryBreadcrumb breadcrumb);
	}
}
