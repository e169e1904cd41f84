/*
 * Rebuilds the Lucene index only when needed: with no installed parts nothing happens, and
 * otherwise the base rebuild runs if the parts have changed or the index reports itself unhealthy.
 */
using System.Linq;
using CalvaTia.Library.Models;
using MelmeTor.Debugging;
using MelmeTor.Model;

namespace CalvaTia.Library.Jobs
{
	public class CheckRebuildLuceneIndexJob : RebuildLuceneIndexJob
	{
		public CheckRebuildLuceneIndexJob(Library library) : base(library.Container, new Folders(library.Container).Lucene, library.Parts, library.Index)
		{
			Library = library;
		}

		public Library Library { get; set; }

		[LogDuration]
		public override void RunCore()
		{
			if (Library.Parts.InstalledParts.Any())
			{
				if (Library.Parts.PartsHaveChanged || !Library.Index.IsIndexHealthy())
				{
					base.RunCore();
				}
			}
		}
	}
}
