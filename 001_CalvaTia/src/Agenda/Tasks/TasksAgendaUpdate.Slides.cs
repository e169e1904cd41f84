using static MelmeTor.Threading.Tasks;

namespace CalvaTia.Agenda.Tasks
{
	public partial class TasksAgendaUpdate
	{
		/// <summary>
		/// A slide's tasks run at once, within the running update step: the agenda slides are
		/// filled one after the other, each with its tasks before, then after.
		/// </summary>
		void AddTasksBefore(TaskBase tasks)
		{
			RunSlideTasks(tasks);
		}

		void AddTasksAfter(TaskBase tasks)
		{
			RunSlideTasks(tasks);
		}

		static void RunSlideTasks(TaskBase tasks)
		{
			Process(tasks, RethrowException);
		}
	}
}
