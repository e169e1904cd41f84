using System.Linq;
using CalvaTia.Library.Index;
using CalvaTia.Library.Models;
using MelmeTor.Debugging;
using MelmeTor.Logging;
using MelmeTor.Model;

namespace CalvaTia.Library.Jobs
{
	/// <summary>
	/// GroupingKeysJob creates a distinct array of the grouping keys for the library document - 
	/// where there exists an indexed entry the array should be non empty.  The keys are created by the
	/// grouper selected in the grouping type menu.
	/// </summary>
	public class GroupingKeysJob : JobBase
	{
		public GroupingKeysJob(LibraryDocument libraryDocument) : base(libraryDocument.Container)
		{
			LibraryDocument = libraryDocument;
			Grouper = LibraryDocument.Commands.CommandByType<Commands.CommandGroupingTypeMenu>().SelectedGrouper;
			MustAlwaysRun = true;
		}

		public LibraryDocument LibraryDocument { get; set; }

		public ILibraryGrouper Grouper { get; set; }

		/// <summary>
		/// This job obtains a list of distinct grouping keys from the LibraryDocument#Library# - the library
		/// represents the libraries entire index of entries.
		/// </summary>
		public override void RunCore()
		{
			var callTime = Stopwatch.Call(() => CreateGroupingKeys());

			Logger.Debug("{0} result count = {1} items in {2}ms", GetType().Name, LibraryDocument.GroupingKeys.Any() ? LibraryDocument.GroupingKeys.Count().ToString() : "0", (int)callTime.TotalMilliseconds);
		}

		/// <summary>
		/// Periodic Lucene.Net#Store#AlreadyClosedExceptions are observed - this stack overflow posting
		/// [https://stackoverflow.com/questions/4794564/lucene-net-2-9-2-114-alreadyclosedexception/52488693#52488693] would
		/// suggest that this exception is caused by the ISearcher (internal private implied) instance being disposed somewhere in the
		/// Lucene implementation.
		/// </summary>
		private void CreateGroupingKeys()
		{
			try
			{
				// Distinct relies on the grouping keys' equality; an empty index yields an empty
				// array.
				LibraryDocument.GroupingKeys = LibraryDocument.Container.
					ComponentByType<Library>().Index.All().Select(e => GroupByGrouper(e)).Distinct().ToArray();
			}
			catch (System.ObjectDisposedException)
			{
			}
		}

		private object GroupByGrouper(IndexEntry entry)
		{
			return Grouper.CreateGroupingKey(entry);
		}

	}
}
