/*
 * Limits a command to a single run when onlyAllowExecuteOnce is true. It counts runs through the
 * command's AfterCommandExecuted event and reports false from CanExecute once the count reaches 1.
 */
namespace MelmeTor.Model.Commands
{
  public class OnlyOnceExecuteCondition : ExecuteConditionBase
  {
    public OnlyOnceExecuteCondition(CommandBase cmd, bool onlyAllowExecuteOnce)
    {
      OnlyAllowExecuteOnce = onlyAllowExecuteOnce;
      ExecuteCount = 0;
      // Subscribes in the constructor, so the condition counts runs from the moment it is created.
      cmd.AfterCommandExecuted += NotifyIfNeeded;
    }

    /// <summary>
    /// Expects the sender to be a CommandBase. After the first run it raises
    /// NotifyCanExecuteChanged, so bound controls query CanExecute again and find it false.
    /// </summary>
    public void NotifyIfNeeded(object sender, System.EventArgs args)
    {
      var count = ExecuteCount;
      ExecuteCount = count + 1;
      
      if(OnlyAllowExecuteOnce)
        (sender as CommandBase).NotifyCanExecuteChanged();
    }

    public override bool CanExecute()
    {
      // With the flag off this is always true. With it on, a count of 0 gives true and 1 or more
      // gives false.
      return !OnlyAllowExecuteOnce || ExecuteCount <= 0;
    }

    bool m_OnlyAllowExecuteOnce;
    bool OnlyAllowExecuteOnce { get {return m_OnlyAllowExecuteOnce;} set {m_OnlyAllowExecuteOnce = value;} }

    int m_ExecuteCount;
    int ExecuteCount { get {return m_ExecuteCount;} set {m_ExecuteCount = value;} }
  }
}
