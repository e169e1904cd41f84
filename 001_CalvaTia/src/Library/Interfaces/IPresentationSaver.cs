/*
 * Saves a presentation into a directory and returns the file that was written.
 */
using System.IO;
using Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.Library.Interfaces
{
	public interface IPresentationSaver
	{
		FileInfo SavePresentationAs(Presentation presentation, DirectoryInfo dir);
	}
}
