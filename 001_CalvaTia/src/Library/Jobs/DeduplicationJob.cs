using System.Linq;
using CalvaTia.Library.Models;
using MelmeTor.Debugging;
using MelmeTor.Logging;
using MelmeTor.Model;

namespace CalvaTia.Library.Jobs
{

	/// <summary>
	/// This job determines if there are any index entries with duplicated file, slide, shape and title values.  If
	/// these values exist then the Lucene index is recreated to remove the duplicated entries.  A slide should never
	/// have two shapes with the same title but certain versions of the conversion tool and unrecommended workflows have
	/// left the index in this state.
	/// </summary>
	public class DeduplicationJob : JobBase
	{
		public DeduplicationJob(Library library) : base(library.Container)
		{
			Library = library;
			MustAlwaysRun = true;
		}

		public Library Library { get; set; }

		[LogDuration]
		public override void RunCore()
		{
			// Starts empty so the count below is defined even if the timed call does not assign
			// it.
			var duplicates = Enumerable.Empty<IGrouping<CalvaTia.Library.Index.IndexEntry, CalvaTia.Library.Index.IndexEntry>>();

			var callTime = Stopwatch.Call(() =>
				duplicates = Container.
					ComponentByType<Library>().
					Index.
					All().
					GroupBy(e => e).
					Where(g => g.Count() > 1));

			// The grouping query is lazy, so Any and Count below each run it again over the index.
			if (duplicates.Any())
			{
				Logger.Debug("{0} index entries were found as duplicated - libraries should be rebuilt [{1}ms].", duplicates.Count(), (int)callTime.TotalMilliseconds);
				// Rebuilding recreates the Lucene index from the parts, dropping the duplicated
				// entries.
				Library.FileJobQueue.Enqueue(new RebuildLuceneIndexJob(Container, new Folders(Container).Lucene, Library.Parts, Library.Index));
			}
		}
	}
}
