namespace MelmeTor.Model.Commands
{
	public abstract partial class CommandBase
	{
		/// <summary>
		/// The id a command is found by (CommandCollection, Container.CommandById): its title's
		/// id, by default the command's type name.
		/// </summary>
		public string Id
		{
			get { return Title.Id; }
		}
	}
}
