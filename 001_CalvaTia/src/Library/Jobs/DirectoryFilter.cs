using System.IO;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Os;
using MelmeTor.Patterns.Filtering;

namespace CalvaTia.Library.Jobs
{
	public class DirectoryFilter : IFilter<DirectoryInfo>
	{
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
			// A null directory is rejected.
			if (Utils.IsNull(dir))
			{
				return false;
			}

			// Existence and attribute checks are skipped when MustExist is false, since attributes
			// of missing directories cannot be read.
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

			// Directories whose name starts with a dot are skipped.
			if (dir.Name.StartsWith("."))
			{
				return false;
			}

			// Windows system folders are excluded by substring, so any path containing "System32"
			// is rejected.
			if (dir.FullName.Contains("Windows\\WinSxS") || dir.FullName.Contains("Windows\\SoftwareDistribution") || dir.FullName.Contains("System32"))
			{
				return false;
			}

			// Application data, program and temp folders are never crawled.
			if (dir.FullName.StartsWithSafe(Folders.AppDataLocal) ||
				dir.FullName.StartsWithSafe(Folders.AppDataRoaming) ||
				dir.FullName.StartsWithSafe(Folders.ProgramFiles) ||
				dir.FullName.StartsWithSafe(Folders.ProgramFilesX86) ||
				dir.FullName.StartsWithSafe(Folders.Temp))
			{
				return false;
			}
			return true;
		}
	}
}
