/*
 * Resolves, for a given shape, the object that a property refers to.
 */
using CalvaTia.Common.Interfaces;

namespace CalvaTia.Common.Models.Properties
{
	public interface IPropertyLink
	{
		object GetTarget(IShape shape);
	}
}
