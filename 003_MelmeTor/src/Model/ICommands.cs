namespace MelmeTor.Model
{
    /// <summary>
    /// An object that offers commands; a command that is itself ICommands holds a submenu.
    /// </summary>
    public interface ICommands
    {
        CommandCollection Commands { get; }
    }
}
