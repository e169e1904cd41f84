/*
 * Layout hints stored as fixed numeric codes; Default has a code of its own, distinct from None.
 */
using System;

namespace CalvaTia.Library.Index
{
	[Flags]
	public enum LayoutHints
	{
		None			= 15,
		Center			= 31,
		UniquePosition	= 47,
		Stack			= 79,
		Default			= 63,
		Wide			= 143,
		HighShapeCount	= 271
	}
}
