using System;

namespace CalvaTia.Analytics
{
	/// <summary>
	/// An observer that Analytics hands every created object of Type (or a subtype) to.
	/// </summary>
	public interface IObservedType
	{
		Type Type { get; }
		void ObjectCreated(object target);
	}
}
