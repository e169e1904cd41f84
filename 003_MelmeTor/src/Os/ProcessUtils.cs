using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace MelmeTor.Os
{
	public static class ProcessUtils
	{
		/// <summary>
		/// The first running process with the given name (without ".exe"), or null if none runs.
		/// </summary>
		public static Process GetFirstMatchingProcess(string processName)
		{
			return Process.GetProcessesByName(processName).FirstOrDefault();
		}

		/// <summary>
		/// The full path of a file given relative to the folder this library was loaded from. The
		/// code base is used rather than the location, so a shadow-copied library still finds the
		/// files installed next to it.
		/// </summary>
		public static string ResolveFileRelativeToAssembly(string relativePath)
		{
			var assembly = typeof(ProcessUtils).Assembly;
			var path = assembly.Location;
			try
			{
				path = new Uri(assembly.CodeBase).LocalPath;
			}
			catch (Exception ex)
			{
				Logging.Logger.LogException(ex);
			}
			return Path.Combine(Path.GetDirectoryName(path), relativePath);
		}

		/// <summary>
		/// The file version of the process's main module as four numbers, e.g. "16.0.4266.1001",
		/// without the text that FileVersion may carry after them.
		/// </summary>
		public static string FileVersionDetailed(Process process)
		{
			var info = process.MainModule.FileVersionInfo;
			return string.Format("{0}.{1}.{2}.{3}", info.FileMajorPart, info.FileMinorPart, info.FileBuildPart, info.FilePrivatePart);
		}
	}
}
