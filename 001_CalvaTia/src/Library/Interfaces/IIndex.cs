/*
 * Library search index over IndexEntry values: batch Add with an optimize flag, Remove by part ID,
 * Find by text with an optional filter, and a disposable lock.
 */
using System;
using System.Collections.Generic;
using CalvaTia.Library.Index;

namespace CalvaTia.Library.Interfaces
{
	public interface IIndex
	{
		bool IsIndexHealthy();
		void Add(IEnumerable<IndexEntry> entries, bool optimize);
		void Remove(string partID);
		IEnumerable<IndexEntry> Find(string text, FilterBase filter = null);
		IEnumerable<IndexEntry> All();
		IDisposable CreateLock();
		void Optimize();
		IndexLayout Layout { get; }
	}
}
