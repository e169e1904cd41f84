/*
 * Uninstalls one part inside the lock taken for that part's ID, and only if the part is still
 * installed once the lock is held. Errors go to the default exception handler.
 */
using CalvaTia.Library.Interfaces;
using CalvaTia.Library.Models;
using MelmeTor.Model;
using MelmeTor.Os.Registry;

namespace CalvaTia.Library.Jobs
{
	/// <summary>
	/// Removes one installed part (see PartUninstaller), under the same per-part lock as its
	/// install.
	/// </summary>
	public class UninstallPartJob : PartJobBase
	{
		public UninstallPartJob(Container container, PartUninstallReason reason, LibraryPath path, PartPath partPath, LibraryParts parts, IIndex index) : base(container, path, parts, index)
		{
			Reason = reason;
			Part = partPath;
			ExceptionHandler = new ExceptionHandlerDefault(container);
		}

		public PartUninstallReason Reason { get; set; }

		public PartPath Part { get; set; }

		public override void RunCore()
		{
			// The lock is released when the using block ends, including when an exception is
			// thrown.
			using (Parts.PartInstallationLock.Create(Part.ID))
			{
				// Checking inside the lock skips a part that another job has removed in the
				// meantime.
				if (Parts.IsInstalled(Part))
					Container.Factory.Create<PartUninstaller>(Container, Reason, Part, Parts, Index, new RegAccess()).Run();
			}
		}

		public override string ToString()
		{
			// Part?.ID keeps ToString working when Part is null, leaving the ID blank.
			return $"{GetType().Name} [{Part?.ID}, {Reason}]";
		}
	}
}
