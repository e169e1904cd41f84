/*
 * Job that clears a library document's node by posting ClearNode to the UI thread through the
 * container's WorkerThreadPool, with Logger.LogException passed as the exception callback.
 */
using System;
using System.Reflection;
using CalvaTia.Library.Models;
using MelmeTor;
using MelmeTor.Debugging;
using MelmeTor.Logging;
using MelmeTor.Model;
using MelmeTor.Threading;

namespace CalvaTia.Library.Jobs
{
	/// <summary>
	/// Clears the nodes of a library document in the UI thread.
	/// </summary>
	public class ClearLibraryJob : JobBase
	{

		/// <summary>
		/// The parameterless form builds on a test container and leaves LibraryDocument unset.
		/// </summary>
		public ClearLibraryJob() : base(Container.CreateTestContainer())
		{
		}

		public ClearLibraryJob(LibraryDocument libraryDocument, Guid groupId) : base(libraryDocument.Container)
		{
			LibraryDocument = libraryDocument;
			GroupId = groupId;
			MustAlwaysRun = true;
		}

		public LibraryDocument LibraryDocument { get; set; }

		[LogDuration]
		public override void RunCore()
		{
			// The last argument labels the call with the declaring type and method name as
			// evaluated in RunCore, e.g. "ClearLibraryJob.RunCore".
			Container.ComponentByType<WorkerThreadPool>().RunInUiThread(
				() => LibraryDocument.ClearNode(),
				Logger.LogException,
				false,
				$"{MethodBase.GetCurrentMethod().DeclaringType.Name}.{MethodBase.GetCurrentMethod().Name}");
		}
	}
}
