namespace MelmeTor.Model.Commands
{
  /// <summary>
  /// One condition of a command's CanExecute; all of them must hold.
  /// </summary>
  public interface IExecuteCondition
  {
    bool CanExecute();
  }
}
