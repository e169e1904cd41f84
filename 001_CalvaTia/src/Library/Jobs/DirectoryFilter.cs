/*
 * Decides whether a directory may be crawled, returning false for null, for names starting with a
 * dot, for certain Windows system paths and for folders under app data, program files or temp.
 * When MustExist is set, it also rejects missing, hidden and system directories.
 */
using System.IO;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Os;
using MelmeTor.Patterns.Filtering;

namespace CalvaTia.Library.Jobs
{
	public class DirectoryFilter : IFilter<DirectoryInfo>
	{
		/// <summary>
		/// The default requires existence, so the attribute checks apply.
		/// </summary>
		public DirectoryFilter() : this(true)
		{
		}

		public DirectoryFilter(bool mustExist)
		{
			MustExist = mustExist;
		}

		public bool MustExist { get; set; }

		public bool IsContained(DirectoryInfo dir)
		{
			if (Utils.IsNull(dir))
			{
				return false;
			}

			if (MustExist)
			{
				if (!dir.Exists)
				{
					return false;
				}

				if ((dir.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden)
				{
					return false;
				}

				if ((dir.Attributes & FileAttributes.System) == FileAttributes.System)
				{
					return false;
				}
			}

			if (dir.Name.StartsWith("."))
			{
				return false;
			}

			// These are substring tests, so any path containing System32 anywhere, such as
			// C:\Windows\System32\drivers, is rejected.
			if (dir.FullName.Contains("Windows\\WinSxS") || dir.FullName.Contains("Windows\\SoftwareDistribution") || dir.FullName.Contains("System32"))
			{
				return false;
			}

			// Application data, program and temp folders are never crawled; a folder the system
			// does not have (an empty path, e.g. Program Files under Mono) excludes nothing.
			System.Func<string, bool> isUnder = folder => !string.IsNullOrEmpty(folder) && dir.FullName.StartsWithSafe(folder);
			if (isUnder(Folders.AppDataLocal) ||
				isUnder(Folders.AppDataRoaming) ||
				isUnder(Folders.ProgramFiles) ||
				isUnder(Folders.ProgramFilesX86) ||
				isUnder(Folders.Temp))
			{
				return false;
			}
			return true;
		}
	}
}
