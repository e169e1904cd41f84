/*
 * Walks a command tree and finds the first command that handles a given hotkey.
 */
using System.Collections.Generic;
using System.Linq;
using MelmeTor.Extensions;
using MelmeTor.Model.Commands;
using MelmeTor.Os;

namespace MelmeTor.Model
{
	public static class ICommandsExtensions
	{
		/// <summary>
		/// Yields the direct commands first, then the commands inside each submenu, recursively, so
		/// a top-level command wins in FindHotkeyHandler over a nested one.
		/// </summary>
		public static IEnumerable<CommandBase> AllCommands(this ICommands commands)
		{
			// leaf commands
			foreach (CommandBase cmd in commands.Commands)
				yield return cmd;

			// submenus commmands
			foreach (ICommands commandsSubmenu in commands.Commands.OfType<ICommands>())
				foreach (CommandBase cmd in commandsSubmenu.AllCommands())
					yield return cmd;
		}

		public static CommandBase FindHotkeyHandler(this ICommands commands, Keys key)
		{
			return commands.AllCommands().FirstOrDefault(x => x.HandlesHotkey(key));
		}
	}
}
