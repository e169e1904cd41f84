/*
 * Computes a rectangle from a presentation and one of its slides.
 */
using Microsoft.Office.Interop.PowerPoint;
using MelmeTor.Math;

namespace CalvaTia.Common.Interfaces
{
	public interface IWorkspaceExtractor
	{
		RectF Extract(Presentation presentation, Slide slide);
	}
}
