namespace MelmeTor.Model.Commands
{
  /// <summary>
  /// Marks an object attached to a command that forwards outside events to it.
  /// </summary>
  public interface IEventNotifier
  {
  }
}
