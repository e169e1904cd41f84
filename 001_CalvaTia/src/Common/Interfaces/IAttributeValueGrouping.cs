using System.Collections.Generic;

namespace CalvaTia.Common.Interfaces
{
	/// <summary>
	/// Orders the items that share an attribute value and picks the value a group stands for.
	/// </summary>
	public interface IAttributeValueGrouping
	{
		IEnumerable<object> Sort(IEnumerable<object> objects);
		object PrototypeValue(IEnumerable<object> objects);
		bool CanSet(object value, IEnumerable<object> items);
	}
}
