/*
 * Extends the default handler for part installation. Handle dispatches on exception type to
 * private overloads: access denied shows a locked-resources message, a format error logs the part
 * file's size and zip header, and an IOException with error code 223 shows a too-large message.
 * Other IOExceptions and all remaining types fall back to the base handler.
 */
using System;
using System.IO;
using System.Reflection;
using CalvaTia.Library.Models;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.IO;
using MelmeTor.Logging;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.Os;
using MelmeTor.Threading;

namespace CalvaTia.Library.Jobs
{
	public class ExceptionHandlerInstallPartJob : ExceptionHandlerDefault, IExceptionHandler
	{
		public ExceptionHandlerInstallPartJob(Container container, PartPath partPath) : base(container)
		{
			PartPath = partPath;
		}

		public override bool Handle(Exception ex)
		{
			if (ex is UnauthorizedAccessException)
			{
				return Handle(ex as UnauthorizedAccessException);
			}
			else if (ex is FileFormatException)
			{
				return Handle(ex as FileFormatException);
			}
			else if (ex is IOException)
			{
				// If the specific overload returns false, the base handler still gets a chance to
				// accept the exception through its own error codes.
				return Handle(ex as IOException) || base.Handle(ex);
			}
			return base.Handle(ex);
		}

		private bool Handle(UnauthorizedAccessException ex)
		{
			Display(
				ex,
				new LocalizedText(String.Format("{0} {1}", Library.MOTHERSHIP_COULDNT_INSTALL, Library.MOTHERSHIP_RESOURCES_LOCKED)),
				new LocalizedText(String.Format("{0} {1}", Library.MOTHERSHIP_COULDNT_INSTALL, Library.MOTHERSHIP_RESOURCES_LOCKED))
			);

			ex.TraceToDebugLog();
			return true;
		}

		private bool Handle(FileFormatException ex)
		{
			// PartPath.ID is used as a file path here, and SafeLength supplies the size logged
			// below. For example, 5120 bytes logs as 5kb (5120b), and 1000 bytes logs as 0kb
			// because the division is integer.
			FileInfo fi = new FileInfo(this.PartPath.ID);
			long size = FileUtils.SafeLength(fi);

			Logger.Debug("{0} This library document was not installed because it either has zero length or is an invalid zip archive: ", fi.FullName);
			Logger.Debug("Size = {0}kb ({1}b)", size / 1024, size);
			Logger.Debug("Zip Header = {0}", FileUtils.HasZIPHeader(fi));

			ex.TraceToDebugLog();
			return true;
		}

		private bool Handle(IOException ex)
		{
			if (ex.IsError(223))
			{
				ex.TraceToDebugLog();
				Display(
					ex,
					new LocalizedText(String.Format("{0} {1}", Library.MOTHERSHIP_COULDNT_INSTALL, Library.MOTHERSHIP_LIBRARY_TOO_LARGE)),
					new LocalizedTextFormatted(String.Format("{0} {1}", Library.MOTHERSHIP_COULDNT_INSTALL, Library.MOTHERSHIP_LIBRARY_TOO_LARGE), new WebClient().FileSizeLimitInBytes() / 1024 / 1024)
				);
				return true;
			}

			return false;
		}

		private void Display(Exception ex, LocalizedText smallText, LocalizedText toolTip)
		{
			Container.ComponentByType<WorkerThreadPool>().RunInUiThread(

				() =>
				{
					// Messages sourced from InstallPartJob are removed before the new one is
					// added, so a repeated failure replaces the earlier message.
					Container.ComponentByType<UiHub.UiHub>().Display.RemoveMessage(m => m.Source == (object)typeof(InstallPartJob));
					Container.ComponentByType<UiHub.UiHub>().Display.AddMessage(Container.Factory.Create<Commands.CommandException>(Container), smallText, toolTip, ex, typeof(InstallPartJob));
				},
				a => { },
				false,
				$"{MethodBase.GetCurrentMethod().DeclaringType.Name}.{MethodBase.GetCurrentMethod().Name}"
			);
		}

		public PartPath PartPath { get; set; }
	}
}
