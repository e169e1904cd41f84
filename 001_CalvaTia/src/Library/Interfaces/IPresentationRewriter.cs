/*
 * Takes a presentation and a file and returns the rewritten presentation, which may be a different
 * object.
 */
using System.IO;
using Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.Library.Interfaces
{
	public interface IPresentationRewriter
	{
		Presentation Rewrite(Presentation presentation, FileInfo file);
	}
}
