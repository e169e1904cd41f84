/*
 * Splits command-line arguments into a command, parsed from the first argument, and the remaining
 * arguments kept as data.
 */
using System;
using System.Linq;

using MelmeTor.Extensions;

namespace LordaVo
{
	public class Context
	{
		public Context (string[] args)
		{
			// An empty array is rejected here, before First would fail on it.
			if (args.Length < 1)
				throw new ArgumentException (string.Format ("No command was given."));

			Command = ParseCommandArg (args.First ());
			Data = args.Skip (1).ToArray ();
		}

		public CommandType Command { get; private set; }

		public string[] Data { get; private set; }

		public static CommandType ParseCommandArg (string arg)
		{
			foreach (CommandType type in EnumExtensions.Values<CommandType> ()) {
				// Matching ignores case but needs a leading dash plus a member's name.
				if (arg.ToLower ().Equals ("-" + type.ToString ().ToLower ()))
					return type;
			}
			throw new ArgumentException (string.Format ("Unknown command: {0}", arg));
		}
	}
}
