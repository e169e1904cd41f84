namespace CalvaTia.Common.Interfaces
{
	/// <summary>
	/// One undoable change: Do applies it, Undo reverts it.
	/// </summary>
	public interface IAction
	{
		void Do();
		void Undo();
	}
}
