using CalvaTia.PptApi.Extensions;
using MelmeTor.Extensions;
using Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.Agenda.Models
{
	public static class AgendaShapeExtensions
	{
		/// <summary>
		/// True when the shape's text holds the tag, case ignored, as agenda rows are matched.
		/// </summary>
		public static bool SameTags(this Shape shape, string tagName)
		{
			return shape.HasTextFrame.ToBool() && shape.ShapeText().ContainsIgnoreCase(tagName);
		}
	}
}
