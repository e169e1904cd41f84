using System.Reflection;
using CalvaTia.Common.Models;
using CalvaTia.Library.Commands;
using CalvaTia.Library.Models;
using CalvaTia.UiHub;
using MelmeTor.Application.Localization;
using MelmeTor.Application.Messages;
using MelmeTor.Debugging;
using MelmeTor.Model;
using MelmeTor.Threading;

namespace CalvaTia.Library.Jobs
{
	/// <summary>
	/// Conditionally updates the library.  If the library document being displayed is addressable through
	/// a metered connection a warning is displayed that lets the user update the library, otherwise the
	/// update is queued.
	/// </summary>
	public class ConditionalLibraryUpdateJob : JobBase
	{
		public ConditionalLibraryUpdateJob(Library library) : base(library.Container)

		{
			Library = library;
			MustAlwaysRun = true;
		}

		public Library Library { get; set; }

		[LogDuration]
		public override void RunCore()
		{
			// On a metered path nothing is downloaded automatically; the user is shown a warning
			// whose click runs the update command.
			if (LibraryPaths.HasMeteredWebPaths(Library))
			{
				Container.ComponentByType<WorkerThreadPool>().RunInUiThread(
					() => Container.ComponentByType<UiHub.UiHub>().Display.AddMessage(
						new TextMessage(
							Container,
							Icons.Warning,
							new LocalizedText("Update Library"),
							new LocalizedText("The library document that you have selected may be accessed through a metered connection, click here to update the library to the latest version."),
							typeof(ConditionalLibraryUpdateJob), typeof(LibraryDocument),
							Container.Factory.Create<CommandUpdateLibrary>(Container))),
					a => { },
					false,
					$"{MethodBase.GetCurrentMethod().DeclaringType.Name}.{MethodBase.GetCurrentMethod().Name}");
			}
			else
			{
				// Without metered paths the update is queued on the file job queue and runs
				// without asking.
				Library.FileJobQueue.Enqueue(Container.Factory.Create<UpdateLibraryJob>(Container));
			}
		}
	}
}
