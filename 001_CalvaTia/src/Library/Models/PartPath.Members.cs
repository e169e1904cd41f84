using System.IO;
using MelmeTor.IO;

namespace CalvaTia.Library.Models
{
	public partial class PartPath
	{
		/// <summary>Extension (without dot) of the preview images in an installed part.</summary>
		public static readonly string IMAGE_EXTENSION = "png";

		/// <summary>Full path of the part's package file.</summary>
		public string FullPath { get { return LocateSourceFile().FullName; } }

		/// <summary>The directory that holds the part's package file.</summary>
		public DirectoryInfo Dir() { return new DirectoryInfo(FileUtils.CombineSafe(Root, Path)); }
	}
}
