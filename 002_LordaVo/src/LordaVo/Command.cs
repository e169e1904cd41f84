/*
 * Pairs a command type with an argument count and a string-array handler.
 */
using System;

namespace LordaVo
{
	public class Command
	{
		public CommandType Type { get; set; }

		public int NumArguments { get; set; }

		public Action<string[]> Execute { get; set; }
	}
}
