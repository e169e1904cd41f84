using static MelmeTor.Threading.Tasks;

namespace CalvaTia.Agenda.Tasks
{
	/// <summary>
	/// Makes the task tree of one agenda job; the caller runs it.
	/// </summary>
	public interface ITasksFactory
	{
		TaskBase CreateTasks();
	}
}
