using System.Collections.Generic;
using CalvaTia.Common.Models;
using MelmeTor.Math;

namespace CalvaTia.Common.Interfaces
{
	/// <summary>
	/// The read model of a presentation: its shapes by level and the design data the checks use.
	/// </summary>
	public interface IPresentation
	{
		IEnumerable<IShape> AllShapes { get; }
		IEnumerable<IShape> MasterShapes { get; }
		IEnumerable<IShape> LayoutShapes { get; }
		IEnumerable<IShape> SlideShapes { get; }
		IEnumerable<string> MasterDesignNames { get; }
		IDictionary<string, ColorPalette> ColorPalettes { get; }
		IDictionary<string, string> MasterFontHeader { get; }
		IDictionary<string, string> MasterFontBody { get; }
		PointF SlideSize { get; }
		RectF Slidespace { get; }
		RectF Workspace { get; }

		/// <summary>
		/// True when the filter (pipe separated wildcards) is empty or matches a master design name.
		/// </summary>
		bool MustEnableRule(string designNameFilter);
	}
}
