namespace MelmeTor.Os
{
	/// <summary>
	/// Something that runs when its hotkey is pressed; see ShortcutRegistry.
	/// </summary>
	public interface IShortcutHandler
	{
		Hotkey Hotkey { get; }

		void Execute();
	}
}
