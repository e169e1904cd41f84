/*
 * Builds a scaled outline of a custom layout. The slide becomes width 100 with its height kept in
 * proportion, and each visible placeholder is converted to the same units and rounded.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MelmeTor.Extensions;
using MelmeTor.Math;
using MelmeTor.Model;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace CalvaTia.TemplateChanger.Models
{
	public class Layout : ModelBase
	{
		private string _name;
		private RectF _slide;
		private IEnumerable<RectF> _placeholders;

		public Layout()
		{
		}

		public Layout(CustomLayout layout)
		{
			// assumes slides are at 100% level
			var w = layout.Width;
			var h = layout.Height;
			var slideWidth = 100.0f;
			// Example: a 960 by 540 layout gives a height of 540/960*100 = 56.25.
			var slideHeight = h/w*slideWidth;

			Name = layout.Name;
			Slide = new RectF(new PointF(0.0f, 0.0f), new PointF(slideWidth, slideHeight)); ;
			// Only shapes that are placeholders and visible are outlined; hidden ones are skipped.
			Placeholders = layout.Shapes.ToEnumerable<Shape>().Where(a => a.Type == MsoShapeType.msoPlaceholder && a.Visible == MsoTriState.msoTrue).Select(
				a =>
					{
						// Example: on a 960-wide layout, left 96 becomes 96/960*100 = 10.
						var left = a.Left/w*slideWidth;
						var top = a.Top/h*slideHeight;
						var width = a.Width/w*slideWidth;
						var height = a.Height/h*slideHeight;
						return new RectF(left, top, width, height).Round();
					}).ToArray();
		}

		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		public RectF Slide
		{
			get { return _slide; }
			set { _slide = value; }
		}

		public IEnumerable<RectF> Placeholders
		{
			get { return _placeholders; }
			set { _placeholders = value; }
		}

		public override string ToString()
		{
			return Name;
		}

	}
}
