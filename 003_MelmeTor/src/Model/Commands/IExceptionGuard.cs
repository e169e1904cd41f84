using System;

namespace MelmeTor.Model.Commands
{
  /// <summary>
  /// Runs a command's action and decides what happens to its exceptions.
  /// </summary>
  public interface IExceptionGuard
  {
    void Call(Action action);
  }
}
