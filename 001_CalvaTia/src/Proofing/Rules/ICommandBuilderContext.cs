/*
 * Exposes the Container that command builders receive with each request.
 */
using MelmeTor.Model;

namespace CalvaTia.Proofing.Rules
{
	public interface ICommandBuilderContext
	{
		Container Container { get; }
	}
}
