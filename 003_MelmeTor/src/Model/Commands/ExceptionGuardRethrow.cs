/*
 * Runs the action with no handling, so every exception reaches the caller unchanged.
 */
using MelmeTor.Patterns;
using System;

namespace MelmeTor.Model.Commands
{
  public class ExceptionGuardRethrow : Singleton<ExceptionGuardRethrow>, IExceptionGuard
  {
    public ExceptionGuardRethrow()
    {
    }

    public void Call(Action action)
    {
      action();
    }
  }
}
