/*
 * Builds the command with an icon id chosen by its type, then has the container fill its injected
 * members.
 */
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.Productivity.Commands
{
	public partial class CommandSendToUnused
	{
		public CommandSendToUnused(Container container) : base(container, CommandBaseExtensions.IconId<CommandSendToUnused>())
		{
			Container.ResolveDependencies(this);
		}
	}
}
