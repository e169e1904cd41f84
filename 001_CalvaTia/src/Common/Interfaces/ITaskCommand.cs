/*
 * Describes a command run as tasks: CreateTaskFunc supplies a factory for ITask instances, and
 * CreateGroupCommand derives one for an output node.
 */
using System;
using CalvaTia.Common.Nodes;

namespace CalvaTia.Common.Interfaces
{
	public interface ITaskCommand
	{
		ITaskCommand CreateGroupCommand(OutputNode owner);
		object ValueVisual { get; }
		bool IsExecutable { get; }
		bool IsAvailable { get; }
		Func<ITask> CreateTaskFunc { get; }
	}
}
