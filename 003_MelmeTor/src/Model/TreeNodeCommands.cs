using System;
using System.Collections.Generic;
using System.Linq;
using MelmeTor.Model.Commands;

namespace MelmeTor.Model
{
	/// <summary>
	/// A tree node that offers commands. Running one of its commands sends a
	/// TreeNodeCommandBeforeExecutedMessage and a TreeNodeCommandAfterExecutedMessage from this node.
	/// </summary>
	public class TreeNodeCommands : TreeNode, ICommands
	{
		public TreeNodeCommands(Container container)
			: base(container)
		{
			Commands = new CommandCollection();
		}

		public CommandCollection Commands { get; private set; }

		public void AddCommand(CommandBase command)
		{
			Commands.Add(command);
			command.BeforeCommandExecuted += OnCommandBeforeExecuted;
			command.AfterCommandExecuted += OnCommandAfterExecuted;
		}

		/// <summary>
		/// Commands that this node does not hold are left out.
		/// </summary>
		public void RemoveCommandRange(IEnumerable<CommandBase> commands)
		{
			foreach (var command in commands.ToArray())
			{
				if (!Commands.Remove(command))
					continue;
				command.BeforeCommandExecuted -= OnCommandBeforeExecuted;
				command.AfterCommandExecuted -= OnCommandAfterExecuted;
			}
		}

		void OnCommandBeforeExecuted(object sender, EventArgs e)
		{
			OnMessage(new TreeNodeCommandBeforeExecutedMessage(this, (CommandBase)sender));
		}

		void OnCommandAfterExecuted(object sender, EventArgs e)
		{
			OnMessage(new TreeNodeCommandAfterExecutedMessage(this, (CommandBase)sender));
		}
	}
}
