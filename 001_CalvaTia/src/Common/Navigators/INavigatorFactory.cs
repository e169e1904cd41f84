/*
 * Builds a navigator window model from a navigator factory context.
 */
using CalvaTia.Common.UI.Notifier;

namespace CalvaTia.Common.Navigators
{
	public interface INavigatorFactory
	{
		NavigatorWindowModel Create(NavigatorFactoryContext context);
	}
}
