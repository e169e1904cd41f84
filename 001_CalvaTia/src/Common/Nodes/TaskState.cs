/*
 * A task's lifecycle; New is the zero default, followed by Processed, Finalized or Failed.
 */
namespace CalvaTia.Common.Nodes
{
	public enum TaskState
	{
		New,
		Processed,
		Finalized,
		Failed
	}
}
