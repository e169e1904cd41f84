/*
 * The direction in which a task runs, Do or Undo; None, the zero default, is neither.
 */
namespace CalvaTia.Common.Nodes
{
	public enum TaskPhase
	{
        None,
		Do,
		Undo
	}
}
