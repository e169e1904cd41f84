using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.PptApi.Extensions;
using CalvaTia.Common.Models;

namespace CalvaTia.PowerShapes.Models
{
	public static class PowerShapeExtensions
	{
		/// <summary>
		/// Any shape carrying a PowerShape tag counts, including the child of a group.
		/// </summary>
		public static bool IsPowerShape(this Shape shape)
		{
			return Tag.Has<PowerShapeTag>(shape);
		}
		
		/// <summary>
		/// True when the shape is among the shapes selected in its window; inside a group the
		/// selected inner shapes count.
		/// </summary>
		public static bool SelectedPlaceholder(this Shape shape)
		{
			return shape.Application.SelectedShapes().Any(a => ReferenceEquals(a, shape));
		}

		/// <summary>
		/// True only for a tagged shape that is itself a group.
		/// </summary>
		public static bool IsPowerShapeGroup(this Shape shape)
		{
			return shape.IsPowerShape() && shape.Type == Microsoft.Office.Core.MsoShapeType.msoGroup;
		}
	}
}
