/*
 * Image hints stored as fixed numeric codes; Default has the same value as None.
 */
using System;

namespace CalvaTia.Library.Index
{
	[Flags]
	public enum ImageHints
	{ 
		None			= 15,
		Transparent		= 31,
		White			= 47,
		Default			= None,
	}
}
