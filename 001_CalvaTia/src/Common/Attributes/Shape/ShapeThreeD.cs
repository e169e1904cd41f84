/*
 * Exposes a shape's ThreeD settings as an attribute on shapes whose own or contained type supports
 * 3-D. Get and Set pass the object straight through.
 */
using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.PptApi.Extensions;
using MelmeTor.Model;

namespace CalvaTia.Common.Attributes.Shape
{
	public class ShapeThreeD : BaseAttributeShape
	{
		#region Constructors

		public ShapeThreeD(Container container)
			: base(container, typeof(ThreeD), false)
		{
			// Shows the None text when the value is null, is not a ThreeD, or is not Visible, and
			// the fixed label ShapeThreeD otherwise.
			ValueToVisualConverter = new ConverterLambda(value => (value as ThreeD) == null || !(value as ThreeD).Visible ? (object)Texts.None() : "ShapeThreeD");
		}

		#endregion Constructors

		#region BaseAttributeShape

		public override bool Has(IShape item)
		{
			return base.Has(item) && IShapeExtensions.ShapeOrContainedType(item).SupportsThreeD();
		}

		public override object Get(IShape shape)
		{
			return shape.ThreeD;
		}

		public override void Set(IShape shape, object p)
		{
			shape.ThreeD = (ThreeD)p;
		}

		#endregion BaseAttributeShape
	}
}
