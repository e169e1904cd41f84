/*
 * Runs a filter-only index search and passes the results to a callback on the UI thread, labelled
 * with this class and method name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CalvaTia.Library.Index;
using MelmeTor;
using MelmeTor.Logging;
using MelmeTor.Model;
using MelmeTor.Threading;

namespace CalvaTia.Library.Jobs
{
	public class EntrySearchJob : JobBase
	{
		private readonly Library _library;
		private readonly FilterBase _filter;
		private readonly Action<IEnumerable<IndexEntry>> _finished;

		public EntrySearchJob(Library library, FilterBase filter, Action<IEnumerable<IndexEntry>> finished) : base(library.Container)
		{
			_library = library;
			_filter = filter;
			_finished = finished;
		}

		private Library Library
		{
			get
			{
				return _library;
			}
		}

		private FilterBase Filter
		{
			get
			{
				return _filter;
			}
		}

		private Action<IEnumerable<IndexEntry>> Finished
		{
			get
			{
				return _finished;
			}
		}

		public override void RunCore()
		{
			// An empty query string leaves the filter to select entries, and ToArray materializes
			// the results before the handoff, so the callback gets a fixed array rather than a
			// lazy query over the index.
			var results = Library.Index.Find(string.Empty, Filter).ToArray();
			Container.ComponentByType<WorkerThreadPool>().RunInUiThread(
				() => Finished(results),
				Logger.LogException,
				false,
				$"{MethodBase.GetCurrentMethod().DeclaringType.Name}.{MethodBase.GetCurrentMethod().Name}");
		}
	}
}
