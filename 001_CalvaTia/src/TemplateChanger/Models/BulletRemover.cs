/*
 * Strips bullets from the shapes of a presentation's slide masters and custom layouts. Shapes from
 * every design's master and from each of its layouts are gathered into one sequence and filtered
 * by position before any change is made.
 */
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using System.Linq;
using CalvaTia.PptApi.Extensions;
using MelmeTor;
using MelmeTor.Extensions;
using System.Collections.Generic;

namespace CalvaTia.TemplateChanger.Models
{
	public class BulletRemover
	{
		public BulletRemover()
		{
		}

		public virtual void RemoveBulletsFromTemplate(PowerPoint.Presentation presentation)
		{
			var contentHeight = presentation.PageSetup.SlideHeight*9.0f/10.0f; // the last 10% of the slide is not used for contents

			IEnumerable<Design> designs = presentation.Designs.ToEnumerable<Design>(false);
			IEnumerable<PowerPoint.Shape> shapesDesigns = designs.SelectMany(designObject => designObject.SlideMaster.Shapes.ToEnumerable<PowerPoint.Shape>(false));
			IEnumerable<PowerPoint.Shape> shapesLayouts = designs.Select(designObject => designObject.SlideMaster.CustomLayouts).SelectMany(customLayouts => customLayouts.ToEnumerable<PowerPoint.CustomLayout>(false)).SelectMany(customLayoutObject => customLayoutObject.Shapes.ToEnumerable<PowerPoint.Shape>(false));

			// Shapes whose top edge lies lower than the content limit are skipped. With a slide
			// height of 540 the limit is 486, so a shape at top 500 is left alone.
			foreach (var shape in shapesDesigns.Concat(shapesLayouts).Where(a=> a.Top <= contentHeight))
			{
				if (Utils.IsNotNull(shape.TextFrame2) && shape.TextFrame2.HasText.ToBool())
				{
					var textRange = shape.TextFrame2.TextRange;
					if (textRange.ParagraphFormat.Bullet.Type != MsoBulletType.msoBulletNone)
					{
						textRange.ParagraphFormat.Bullet.Type = MsoBulletType.msoBulletNone;
						textRange.Font.Bold = Microsoft.Office.Core.MsoTriState.msoFalse;
					}
				}
			}
		}
	}
}
