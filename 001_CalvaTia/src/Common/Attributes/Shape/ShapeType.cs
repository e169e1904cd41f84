/*
 * Reports a shape's MsoShapeType for every shape. Values compare by enum equality and are
 * displayed through a converter that strips a prefix keyed by the class name.
 */
using MelmeTor.Model;
using Microsoft.Office.Core;
using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Attributes.EqualityComparer;
using CalvaTia.Common.Converters;
using CalvaTia.Common.Interfaces;

namespace CalvaTia.Common.Attributes.Shape
{
	public class ShapeType : BaseAttributeShape
	{
		#region Constructors

		public ShapeType(Container container)
			: base(container, typeof(MsoShapeType), true)
		{
			ValueEqualityComparerEquals = ValueEqualityComparerEqualsConsistent = EqualityComparerEnum.Instance;
			ValueToVisualConverter = new ConverterStripPrefix(GetType().Name);
		}

		#endregion Constructors

		#region BaseAttributeShape

		/// <summary>
		/// Returns true without consulting base.Has, unlike the other shape attributes shown
		/// alongside it.
		/// </summary>
		public override bool Has(IShape shape)
		{
			return true;
		}

		public override object Get(IShape shape)
		{
			return shape.ShapeType;
		}

		#endregion BaseAttributeShape
	}
}
