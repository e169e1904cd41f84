using System.Collections.Generic;

namespace CalvaTia.Common.Interfaces
{
	/// <summary>
	/// A slide (or layout) node of the presentation model.
	/// </summary>
	public interface ISlide
	{
		int SlideIndex { get; }
		IEnumerable<IShape> Shapes { get; }
		/// <summary>
		/// The layout this slide is based on; null for a layout without a further one.
		/// </summary>
		ISlide Layout { get; }
	}
}
