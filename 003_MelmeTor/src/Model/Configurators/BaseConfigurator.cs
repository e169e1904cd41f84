/*
 * Gives configurators a base that applies settings to newly created objects of type T. Configure
 * and Unconfigure call the abstract implementations only when RunAtFirstStart is false or the
 * Session component reports the first start ever. The target is cast with 'as', so a target that
 * is not a T reaches ConfigureImpl as null. Delay queues work on the UI thread of the
 * WorkerThreadPool component.
 */
using System;

namespace MelmeTor.Model.Configurators
{
  public abstract class BaseConfigurator<T> : IConfigurator where T : class
  {
    public void Configure(Container container, object target)
    {
      // The Session is looked up only when RunAtFirstStart is true, because the || operator skips
      // the second operand otherwise.
      if(!RunAtFirstStart || container.ComponentByType<Application.Deployment.Session>().IsFirstStartEver)
        ConfigureImpl(container, target as T);
    }
    
    public void Unconfigure(Container container)
    {
      if(!RunAtFirstStart || container.ComponentByType<Application.Deployment.Session>().IsFirstStartEver)
        UnconfigureImpl(container);
    }

    protected abstract void ConfigureImpl(Container container, T target);
    protected abstract void UnconfigureImpl(Container container);

    public Type TargetType { get{return typeof(T);} }

    /// <summary>
    /// Defaults to false, so configurators run on every start unless this is set.
    /// </summary>
    public bool RunAtFirstStart { get{return m_RunAtFirstStart;} set{m_RunAtFirstStart = value;} }
    bool m_RunAtFirstStart;
    
    // utility methods

    protected void Delay(Container container, Action action)
    {
      // BeginInvoke queues the action with the label "delayed execution" instead of running it
      // during the current Configure call.
      container.ComponentByType<Threading.WorkerThreadPool>().UiThread.BeginInvoke(action, "delayed execution");
    }
  }
}
