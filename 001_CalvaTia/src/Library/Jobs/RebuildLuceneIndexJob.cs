using System.IO;
using System.Linq;
using CalvaTia.Library.Index;
using CalvaTia.Library.Interfaces;
using CalvaTia.Library.Models;
using MelmeTor.Model;

namespace CalvaTia.Library.Jobs
{
	/// <summary>
	/// Fills the Lucene index again from the index files of the installed parts: each part's
	/// entries are removed and added anew, then the index is optimized.
	/// </summary>
	public class RebuildLuceneIndexJob : JobBase
	{
		public RebuildLuceneIndexJob(Container container, DirectoryInfo luceneDir, LibraryParts parts, IIndex index) : base(container)
		{
			LuceneDir = luceneDir;
			Parts = parts;
			Index = index;
		}

		public DirectoryInfo LuceneDir { get; set; }

		public LibraryParts Parts { get; set; }

		public IIndex Index { get; set; }

		public override void RunCore()
		{
			using (Index.CreateLock())
			{
				foreach (var part in Parts.InstalledParts.ToArray())
				{
					var file = Parts.IndexFile(part.Path);
					if (!file.Exists)
						continue;
					var indexFile = IndexFile.Load(Container, file, new Versioning.Converters(Container), false).Result;
					Index.Remove(part.Path.ID);
					Index.Add(indexFile.Entries, false);
				}
				Index.Optimize();
			}
			Parts.PartsHaveChanged = false;
		}

		public override string ToString()
		{
			return $"{GetType().Name} [{LuceneDir?.FullName}]";
		}
	}
}
