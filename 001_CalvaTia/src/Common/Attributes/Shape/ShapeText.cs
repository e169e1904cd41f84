/*
 * Reads and writes a shape's text-frame text as a string attribute. Has adds a text-frame check to
 * the base test, and Get and Set dereference TextFrame without checking it, so they need a shape
 * that passed Has.
 */
using CalvaTia.Common.Interfaces;
using MelmeTor.Model;
using CalvaTia.Common.Attributes.Base;
using Math = MelmeTor.Math;

namespace CalvaTia.Common.Attributes.Shape
{
	/// <summary>
	/// Shape text content.
	/// </summary>
	public class ShapeText : BaseAttributeShape
	{
		public ShapeText(Container container)
			: base(container, typeof(string), false)
		{
		}

		#region BaseAttributeShape

		public override bool Has(IShape shape)
		{
			return base.Has(shape) && shape.HasTextFrame;
		}

		public override object Get(IShape shape)
		{
			return shape.TextFrame.Text;
		}

		public override void Set(IShape shape, object value)
		{
			shape.TextFrame.Text = (string)value;
		}
		#endregion BaseAttributeShape
	}
}
