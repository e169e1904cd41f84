/*
 * Groups components as children of a tree node and drives their lifecycle. BeforeInit, dependency
 * resolution, Init and AfterInit visit the Component children in order. Exit visits them in
 * reverse, so the last child added exits first. Each call is wrapped separately in Execute.Call
 * with NeverFailLogExceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelmeTor.Application.Deployment;

namespace MelmeTor.Model
{
  public class Components : TreeNode
  {
    public Components(Container container) : base(container)
    {
    }

    /// <summary>
    /// Filters Children on each call, so non-Component children are skipped and the result reflects
    /// the current tree.
    /// </summary>
    public IEnumerable<Component> Items { get {return Children.OfType<Component>();} }
    
    public virtual void BeforeInit(Session e)
    {
      foreach(Component component in Items)
        Execute.Call(() => component.BeforeInit(e), Execute.Mode.NeverFailLogExceptions);
    }
    
    public void ResolveDependencies(Container container)
    {
      // AttachParent receives the container passed here, not the container given to the
      // constructor.
      foreach(Component component in Items)
        Execute.Call(() => component.AttachParent(container), Execute.Mode.NeverFailLogExceptions);        
    }
    
    public void Init()
    {
      foreach(Component component in Items)
        Execute.Call(component.GetType().Name + ".Init()", component.Init, Execute.Mode.NeverFailLogExceptions);        
    }
    
    public virtual void AfterInit(Session e)
    {
      foreach(Component component in Items)
        Execute.Call(() => component.AfterInit(e), Execute.Mode.NeverFailLogExceptions);
    }
    
    public void Exit()
    {
      // Reverse buffers the sequence, so the order is fixed before any Exit runs.
      foreach(Component component in Items.Reverse())
        Execute.Call(component.GetType().Name + ".Exit()", component.Exit, Execute.Mode.NeverFailLogExceptions);
    }
    
    // access for children components
    
    public T ComponentByType<T>() where T : Component
    {
      // Returns null when no child matches.
      return ComponentsByType<T>().FirstOrDefault();
    }
    
    public IEnumerable<T> ComponentsByType<T>()
    {
      // Matches by runtime type and includes subclasses and interfaces; T has no constraint, so
      // any interface a component implements can be queried.
      return Items.Where(a => typeof(T).IsAssignableFrom(a.GetType())).Cast<T>();
    }
  }
}
