using System.IO;
using System.Linq;
using CalvaTia.Library.Interfaces;
using CalvaTia.Library.Models;
using MelmeTor.Debugging;
using MelmeTor.Model;
using MelmeTor.Patterns.Filtering;

namespace CalvaTia.Library.Jobs
{
	/// <summary>
	/// This job crawls subdirectories and queues additional CrawlDirectoryJob instances for the subs it discover, it also
	/// queues a InstallPartJob instance for each document matching the pattern. 
	/// </summary>
	public class CrawlDirectoryJob : PartJobBase
	{
		public CrawlDirectoryJob(Container container, JobQueue queue, LibraryPath root, DirectoryInfo dir, LibraryParts parts, IIndex index) : base(container, root, parts, index)
		{
			Queue = queue;
			Dir = dir;
			DirectoryFilter = new DirectoryFilter();
			ExceptionHandler = new ExceptionHandlerDefault(container);
		}

		public override void RunCore()
		{
			// Directories rejected by the filter are neither descended into nor scanned for files.
			if (DirectoryFilter.IsContained(Dir))
			{
				// Each subdirectory becomes its own queued job, so the crawl spreads over the
				// queue instead of recursing.
				Queue.EnqueueRange(Dir.GetDirectories().Select(d => new CrawlDirectoryJob(Container, Queue, Path, d, Parts, Index)).ToArray());
				// Each matching library document is queued for installation with a path built from
				// the library root.
				Queue.EnqueueRange(Dir.GetFiles(Pattern).Select(f => new InstallPartJob(Container, Path, new PartPath(Path.Dir(), f), Parts, Index)).ToArray());
			}
		}

		public DirectoryInfo Dir { get; set; }

		public JobQueue Queue { get; set; }

		public IFilter<DirectoryInfo> DirectoryFilter { get; set; }

		public string Pattern
		{
			get
			{
				return "*." + LibraryPart.FILE_SUFFIX;
			}
		}

		public override string ToString()
		{
			return $"{GetType().Name} [{Dir?.FullName}]";
		}
	}
}
