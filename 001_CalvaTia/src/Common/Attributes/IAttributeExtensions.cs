/*
 * Typed shortcut for IAttribute.Get; the cast throws if the value can't be cast to T.
 */
using CalvaTia.Common.Interfaces;

namespace CalvaTia.Common.Attributes
{
	public static class IAttributeExtensions
    {
        public static T Get<T>(this IAttribute attribute, object target)
        {
            return (T)attribute.Get(target);
        }
    }
}
