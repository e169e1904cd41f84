using System.Collections.Generic;
using MelmeTor.Extensions;
using PPT = Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.TemplateChanger.Models
{
	public partial class Designs
	{
		/// <summary>
		/// A slide needs processing when it is not on the chosen design yet; it is offered the
		/// layouts of that design.
		/// </summary>
		public SlideWork CreateSlide(PPT.Slide slide, IEnumerable<Layout> layouts)
		{
			var requiresProcessing = slide.Design.IsNull() || slide.Design.Name != ValueStr;
			return new SlideWork(Container, slide, requiresProcessing, layouts);
		}
	}
}
