/*
 * When threading is enabled on the library, calls Init(1) on its search job queue; otherwise
 * RunCore does nothing.
 */
using MelmeTor.Debugging;
using MelmeTor.Model;

namespace CalvaTia.Library.Jobs
{
	public class InitSearchJobQueue : JobBase
	{
		public InitSearchJobQueue(Library library) : base(library.Container)
		{
			Library = library;
			MustAlwaysRun = true;
		}

		[LogDuration]
		public override void RunCore()
		{
			if (Library.IsThreadingEnabled)
			{
				Library.SearchJobQueue.Init(1);
			}
		}

		public Library Library { get; set; }
	}
}
