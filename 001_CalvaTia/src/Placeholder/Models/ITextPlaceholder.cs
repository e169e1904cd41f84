/*
 * Checks whether a PowerPoint shape is contained, and replaces a given shape.
 */
using Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.Placeholder.Models
{
	public interface ITextPlaceholder
	{
		bool IsContained(Shape shape);
		void Replace(Shape shape);
	}
}
