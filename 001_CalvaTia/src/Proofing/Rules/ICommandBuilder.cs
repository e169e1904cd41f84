/*
 * Builds a command from a builder context that carries the container.
 */
using MelmeTor.Model.Commands;

namespace CalvaTia.Proofing.Rules
{
	public interface ICommandBuilder
	{
		CommandBase Command(ICommandBuilderContext context);
	} 
}
