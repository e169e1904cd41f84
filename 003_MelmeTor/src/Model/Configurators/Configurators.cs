/*
 * Collects configurators and applies them to objects. InitConfigurators creates the component,
 * adds it to the container's components and subscribes it to the Factory's ObjectCreated event.
 * From then on, every object reported by that event is passed to each configurator whose
 * TargetType accepts its type, in list order. Configure(object) applies the same matching to
 * objects created without the Factory. Unconfigure calls every configurator regardless of type.
 */
using System.Collections.Generic;
using System.Linq;
using System;

namespace MelmeTor.Model.Configurators
{
  public class Configurators : Component
  {
    public Configurators(Container container) : base(container)
    { }

    public static void InitConfigurators(Container container)
    {
      var configurators = new Configurators(container);
      container.Components.AddNode(configurators);
      configurators.AttachFactory(container.Factory);
    }
    
    public IEnumerable<IConfigurator> Items { get {return m_Items;} }
    /// <summary>
    /// A List allows duplicates, so a configurator added twice runs twice.
    /// </summary>
    List<IConfigurator> m_Items = new List<IConfigurator>();
    
    public void Add(IConfigurator configurator)
    {
      m_Items.Add(configurator);
    }

    public void AddRange(IEnumerable<IConfigurator> configurators)
    {
      foreach(var configurator in configurators)
        Add(configurator);
    }
    
    public void Remove(IConfigurator configurator)
    {
      // List.Remove deletes only the first occurrence and does nothing if the configurator is
      // absent.
      m_Items.Remove(configurator);
    }
    
    public void RemoveRange(IEnumerable<IConfigurator> configurators)
    {
      foreach(var configurator in configurators)
        Remove(configurator);
    }
    
    public void AttachFactory(Factory factory)
    {
      factory.ObjectCreated += Configure;
    }
    
    public void DetachFactory(Factory factory)
    {
      factory.ObjectCreated -= Configure;
    }
    
    void Configure(object sender, ObjectCreatedEventArgs e)
    {
      // Matches on e.Type as reported by the event.
      Configure(e.Type, e.Object);
    }
    
    public void Configure(object target) // for direct calls not relying on the Factory
    {
      Configure(target.GetType(), target);
    }
    
    void Configure(Type type, object target)
    {
      // Matching accepts subtypes; for example, a configurator for a base class also runs for
      // every derived object created.
      foreach (var configurator in Items.Where(a => a.TargetType.IsAssignableFrom(type)))
        Execute.Call(() => configurator.Configure(Container, target), Execute.Mode.FailInDebug);
    }
    
    public void Unconfigure()
    {
      // Unlike Configure, no type filter applies here; each configurator applies its own
      // RunAtFirstStart check.
      foreach (var configurator in Items)
        Execute.Call(() => configurator.Unconfigure(Container), Execute.Mode.FailInDebug);
    }
  }
}
