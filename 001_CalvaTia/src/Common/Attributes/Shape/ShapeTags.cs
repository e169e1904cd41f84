/*
 * Exposes a shape's tag collection as an attribute value and supplies the comparer that decides
 * when two tag sets match. The constructor installs one comparer instance for both equality roles
 * of the base class, and Get hands back the shape's Tags object unchanged.
 */
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Patterns;
using CalvaTia.Common.Attributes.Base;
using System.Collections.Generic;
using System.Linq;

namespace CalvaTia.Common.Attributes.Shape
{
	public class ShapeTags : BaseAttributeShape
	{
		#region Constructors
		public ShapeTags(Container container)
			: base(container, typeof(Tags), true)
		{
			ValueEqualityComparerEquals = ValueEqualityComparerEqualsConsistent = EqualityComparer.Instance;
		}
		#endregion

		#region BaseAttributeShape

		public override object Get(IShape shape)
		{
			return shape.Tags;
		}

		#endregion BaseAttributeShape

		#region IEqualityComparer

		public class EqualityComparer : Singleton<EqualityComparer>, IEqualityComparer<object>
		{
			/// <summary>
			/// Two tag sets count as equal unless a name present in both carries two non-null
			/// values that differ. A name found in only one set is skipped, and a null on either
			/// side counts as equal. Example: {a:1} against {a:1, b:2} matches, but {a:1} against
			/// {a:3} does not.
			/// </summary>
			public bool Equals(object x, object y)
			{
				if (x.IsNotNull() && y.IsNotNull())
				{
					var tagsX = (x as Tags).Value;
					var tagsY = (y as Tags).Value;
					foreach (var name in tagsX.Keys.Concat(tagsY.Keys))
					{
						var valueX = tagsX.ContainsKey(name) ? tagsX[name] : null;
						var valueY = tagsY.ContainsKey(name) ? tagsY[name] : null;

						if (valueX.IsNotNull() && valueY.IsNotNull())
						{
							if (!valueX.AreEqual(valueY)) return false;
						}
					}
				}
				return true;
			}

			public int GetHashCode(object obj)
			{
				return 0;//force object equals
			}
		}
		#endregion IEqualityComparer
	}
}
