/*
 * Defines a checkbox-style command whose state is held outside the command. Reading IsChecked
 * calls IsCheckedFunc. Writing it calls SetIsCheckedFunc inside a log scope named after the type
 * and title, through ExceptionHandler. Availability comes from an optional predicate. Execute does
 * nothing, so all behaviour goes through IsChecked. Because the state is read from a delegate,
 * observers learn of changes only when NotifyIsCheckedChanged is called.
 */
using System;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Logging;
using MelmeTor.Patterns;

namespace MelmeTor.Model.Commands
{
  public class CommandOnOff : CommandBase
  {
    /// <summary>
    /// Passes a null text to the other constructor, then replaces the title with the runtime type
    /// name.
    /// </summary>
    public CommandOnOff(Container container) : this(container, null)
    {
      Title = new LocalizedText(GetType().Name);
    }

    public CommandOnOff(Container container, LocalizedText text) : base(container, text, IconId.Empty)
    {
      // Defaults to ExceptionGuardCatchAndLog, so exceptions thrown by the setter delegate are
      // logged instead of reaching the caller.
      ExceptionHandler = ExceptionGuardCatchAndLog.Instance;
    }

    public CommandOnOff(Container container, Func<bool> isCheckedFunc, Action<bool> setIsCheckedFunc, LocalizedText text) : base(container, text, IconId.Empty)
    {      
      ExceptionHandler = ExceptionGuardCatchAndLog.Instance;

      IsCheckedFunc = isCheckedFunc;
      SetIsCheckedFunc = setIsCheckedFunc;
    }

    /// <summary>
    /// Chains to the delegate constructor, so the exception handler and the two delegates are set
    /// before the predicate.
    /// </summary>
    public CommandOnOff(Container container, Func<bool> isCheckedFunc, Action<bool> setIsCheckedFunc, Predicate<object> available, LocalizedText text) : this(container, isCheckedFunc, setIsCheckedFunc, text)
    {
      IsAvailableFunc = available;
    }
    
    public override bool CanExecute(object parameter)
    {
      // With no predicate the command is always available.
      if(IsAvailableFunc == null) return true;
      // The predicate receives the command itself, not the parameter.
      return IsAvailableFunc(this);
    }

    public override void Execute(object parameter)
    {
    }

    // some logging on set
    public virtual bool IsChecked
    {
      // Throws if IsCheckedFunc was never set, as with the two constructors that take no
      // delegates.
      get{return IsCheckedFunc();}
      set
      {
        // For example, a CommandOnOff titled "Grid" produces the scope "<development name of
        // CommandOnOff>.Grid".
        string scopeName = string.Format("{0}.{1}", GetType().DevelopmentName(), Title.Id);
        using(new LogScope(Logging.Logger.Instance, scopeName))
        {
          ExceptionHandler.Call(() => SetIsCheckedFunc(value));
        }
      }
    }

    /// <summary>
    /// Passes null as the parameter, which is ignored anyway because CanExecute gives the predicate
    /// the command itself.
    /// </summary>
    public bool IsAvailable { get {return CanExecute(null);} }
    
    /// <summary>
    /// Call this after the underlying state changes, since the command has no other way to notice
    /// it.
    /// </summary>
    public virtual void NotifyIsCheckedChanged()
    {
      InternalNotifyPropertyChanged("IsChecked");
    }
    
    public override void NotifyCanExecuteChanged(System.EventArgs e = null)
    {
      base.NotifyCanExecuteChanged(e);
      // Also raises IsAvailable, because that property is derived from CanExecute.
      InternalNotifyPropertyChanged("IsAvailable");
    }
    
    public Func<bool> IsCheckedFunc { get{return m_IsCheckedFunc;} set{m_IsCheckedFunc = value;} }
    public Action<bool> SetIsCheckedFunc { get{return m_SetIsCheckedFunc;} set{m_SetIsCheckedFunc = value;} }
    public Predicate<object> IsAvailableFunc { get{return m_IsAvailableFunc;} set{m_IsAvailableFunc = value;} }
    public IExceptionGuard ExceptionHandler { get{return m_ExceptionHandler;} set{m_ExceptionHandler = value;} }

    Func<bool> m_IsCheckedFunc;
    Action<bool> m_SetIsCheckedFunc;
    Predicate<object> m_IsAvailableFunc;
    IExceptionGuard m_ExceptionHandler;
  }
}
