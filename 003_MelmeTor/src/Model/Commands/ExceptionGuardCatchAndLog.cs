/*
 * Runs an action and keeps exceptions from reaching the caller, except a UserCanceledException
 * whose Handle decides to rethrow it. It is shared as a singleton.
 */
using System;
using MelmeTor.Application.Localization;
using MelmeTor.Logging;
using MelmeTor.Patterns;

namespace MelmeTor.Model.Commands
{
  public class ExceptionGuardCatchAndLog : Singleton<ExceptionGuardCatchAndLog>, IExceptionGuard
  {
    public ExceptionGuardCatchAndLog()
    {      
    }

    public void Call(Action action)
    {
      try
      {
        action();
      }
      catch(UserCanceledException ex)
      {
        // An exception rethrown from here leaves this method, because the following catch clause
        // does not see exceptions thrown inside a sibling catch block.
        ex.Handle();
      }
      catch(Exception ex)
      {
        // Any other exception is logged and swallowed, so the caller continues as if the action
        // succeeded.
        Logger.Instance.LogException(ex);
      }
    }
  }
}
