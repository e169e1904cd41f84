/*
 * Guards a command's execution. It opens a log scope and a CrashDetection section, both named
 * "<command type>.Execute", then runs the action. A UserCanceledException goes through Handle,
 * which may rethrow it. Any other exception is shown to the user as an error message built from
 * Title and Message. Title starts as "Error", and the message comes from the caller or from the
 * command's Error text.
 */
using System;
using MelmeTor.Application.Analytics;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Logging;
using MelmeTor.Patterns;

namespace MelmeTor.Model.Commands
{
  public class ExceptionGuardCatchAndShowMessage : IExceptionGuard
  {
    public Container Container { get {return m_Container;} set {m_Container = value;} }
    public CommandBase Command { get {return m_Command;} set {m_Command = value;} }
    public LocalizedText Title { get {return m_Title;} set {m_Title = value;} }
    public LocalizedText Message { get {return m_Message;} set {m_Message = value;} }

    Container m_Container;
    CommandBase m_Command;
    LocalizedText m_Title;
    LocalizedText m_Message;

    /// <summary>
    /// Uses the command's own Error text as the message shown on failure.
    /// </summary>
    public ExceptionGuardCatchAndShowMessage(Container container, CommandCustomBase command) : this(container, command, command.Error)
    {
    }

    public ExceptionGuardCatchAndShowMessage(Container container, CommandBase command, LocalizedText message)
    {
      Container = container;
      Command = command;
      // The title is not a constructor argument; assign Title afterwards to change it.
      Title = DEFAULT_TITLE;
      Message = message;
    }

    public static readonly LocalizedText DEFAULT_TITLE = new LocalizedText("Error");

    public void Call(Action action)
    {
      // Uses the command's runtime type, so subclasses get their own scope names.
      string scope = string.Format("{0}.Execute", Command.GetType().DevelopmentName());

      // The two scopes nest: the CrashDetection section closes before the log scope.
      using(new LogScope(Logger.Instance, scope))
      using(Container.ComponentByType<CrashDetection>().CreateSection(scope))
      {
        try
        {
          action();
        }
        catch(UserCanceledException ex)
        {
          ex.Handle();
        }
        catch (Exception ex)
        {
          // The exception is swallowed here after being reported, so Call returns normally.
          Execute.OnExceptionUIErrorMessage(Container, Title, Message, ex);
        }
      }
    }
  }
}
