namespace CalvaTia.Common.Interfaces
{
	/// <summary>
	/// ONLY use classes for OUTPUT where its creator retains ownership.
	/// </summary>
	public interface ITask
	{
		/// <summary>
		/// Prepare receives the shared context. Init receives the input of this particular task.
		/// </summary>
		void Prepare(object context);
		void Init(object input);
		void Exit();
		object Output { get; }
		/// <summary>
		/// Handles one slice of the work. Count and Index follow the progress through the slices.
		/// </summary>
		void ProcessSlice();
		int Count { get; }
		int Index { get; set; }
	}
}
