using System.Collections.Generic;
using System.Linq;
using CalvaTia.Library.Models;

namespace CalvaTia.Library.Jobs
{
	/// <summary>
	/// Checks every library path of the library (directory, existence, state) and then marks the
	/// paths that lie inside another one as nested.
	/// </summary>
	public class LoadLibraryPathsJob : JobBase
	{
		public LoadLibraryPathsJob(Library library) : base(library.Container)
		{
			Library = library;
			MustAlwaysRun = false;
		}

		public Library Library { get; set; }

		public IEnumerable<LibraryPath> Paths
		{
			get { return Library.Paths.ChildrenOfType<LibraryPath>(); }
		}

		public override void RunCore()
		{
			var paths = Paths.ToArray();
			foreach (var path in paths)
				path.UpdateDirectoryCache();
			// The default folder is made once the paths know their folders; a path it brings online is checked again.
			Library.Paths.CreateLibraryPathsIfNeeded();
			foreach (var path in paths.Where(p => p.State.Value == LibraryPathState.Offline))
				path.UpdateDirectoryCache();
			LibraryPath.UpdateNestedStates(paths);
		}
	}
}
