using System.Collections.Generic;
using MelmeTor.Model.Commands;

namespace MelmeTor.Model
{
	/// <summary>
	/// I commands extensions.
	/// </summary>
    public static class ICommandsExtensions
    {
		/// <summary>
		/// Alls the commands.
		/// </summary>
		/// <returns>The commands.</returns>
		/// <param name="commands">Commands.</param>
		public static IEnumerable<CommandBase> AllCommands(this ICommands commands)
		{
			foreach (object command in commands.Commands)
			{
				// A container is returned before its own nested commands. Items that are not
				// CommandBase come through as null.
				yield return command as CommandBase;
				if (command is ICommands)
				{
					foreach (CommandBase allCommand in (command as ICommands).AllCommands())
					{
						yield return allCommand;
					}
				}
			}
		}
    }
}
