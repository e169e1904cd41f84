/*
 * A resource set up by Init and torn down by Exit, each of which receives a context.
 */
namespace CalvaTia.Proofing.Rules.Generic
{
	public interface IResource
	{
		void Init(object context);
		void Exit(object context);
	}
}
