using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Xml.Serialization;

using MelmeTor.Extensions;
using MelmeTor.Model.Commands;


namespace MelmeTor.Model {
  /// <summary>
  /// A component that owns child components and a Factory; lookups walk this container, its
  /// children, active components and then every parent container.
  /// </summary>
  public class Container : Component {
    #region Constructors
    /*_________________________________________________________________________________________*/
    public Container() : this(null) {}
    /// <summary>
    /// Only the root container creates a Factory; nested containers share the parent's, so types
    /// created anywhere in one tree come from the same factory.
    /// </summary>
    public Container(Container container) : base(container) {
      // create a Components object in any case
      ResetComponents(new Components(container));
      // if we don't have a container, we create a factory
      if (Utils.IsNull(Container)) {
        Factory = new Factory();
      } else {         // if we have a parent container, use the parent Factory
        Factory = this.Container.Factory;
      }
    }

    public static Container Empty;

    static Container() {
    }

    public static Container CreateTestContainer()
    {
      return CreateTestContainer(null);
    }

    public static Container CreateTestContainer(Func<Type, Component> func) {
      // Test containers build any component that is asked for but missing, through CreateFunc when
      // it is set or otherwise through the Factory.
      return new Container() { MustCreateMissingComponents = true, CreateFunc=func };
    }
    /*_________________________________________________________________________________________*/
    #endregion

    #region Properties
    /*_________________________________________________________________________________________*/
    // indicate that if a component type does not exist, a new one must be created
    public bool MustCreateMissingComponents {get; set;}
    // custom function for creating component types that are not the correct one
    public Func<Type, Component> CreateFunc { get; set; }
    /*_________________________________________________________________________________________*/
    #endregion
    
    #region Container Components
    /*_________________________________________________________________________________________*/
    public virtual Components Components { get; private set; }
    private void ResetComponents(Components x) {
      Components = x;
    }
    /*_________________________________________________________________________________________*/
    #endregion

    #region Factory
    /*_________________________________________________________________________________________*/
    public Factory Factory { get; set; }
    /*_________________________________________________________________________________________*/
    #endregion

    #region Commands  
    /*_________________________________________________________________________________________*/
    public virtual CommandBase CommandById(string id) {
      id = System.Xml.XmlConvert.DecodeName(id); // a ribbon id, encoded as an XML name
      CommandPath path = new CommandPath(id);
      // The first command in AllComponents order whose id matches wins, so a command in this
      // container hides one with the same id in a parent. A command whose whole id is the given
      // one (an id with periods, "CommandSaveCopyAs.Presentation.Pdf.LocalizedLabel") comes first.
      CommandBase cmd = AllComponents().SelectMany(el => el.Commands).FirstOrDefault(el => el.Id == id) ?? AllComponents().SelectMany(el => el.Commands).Where(el => path.MatchesId(el)).FirstOrDefault();

      if (cmd is CommandMenu) {
        if (path.ChildCommandIndex != -1) {
          // An index past the end of the menu's Commands throws instead of returning null.
          cmd =(cmd as CommandMenu).Commands[path.ChildCommandIndex];
        } else if (!string.IsNullOrEmpty(path.ChildCommandId)) {
          // Returns null when no child matches, even though the menu itself matched.
          cmd = (cmd as CommandMenu).Commands.FirstOrDefault(el => path.ChildMatchesId(el));
        }
      }
      // Null when nothing matches and the path does not address a child.
      return cmd;
    }
    
    
    public virtual IEnumerable<T> CommandsByType<T>() where T:CommandBase
    {
      return from el1 in AllComponents()
             from el2 in el1.Commands
             where el2 is T
             select (T)el2;
    }

    public virtual T CommandByType<T>() where T : CommandBase {
      return CommandsByType<T>().FirstOrDefault();
    }
    /*_________________________________________________________________________________________*/
    #endregion

    #region Components
    /*_________________________________________________________________________________________*/
    // indicate that if a component type does not exist, a new one must be created
    public virtual T ComponentByType<T>() where T : Component
    {
      // The cast throws if CreateFunc returns a component of another type than T.
      return (T)ComponentByType(typeof(T));
    }

    // do the generic component search, 
    public virtual Component ComponentByType(Type t)
    {
      // search the right component
      Component  c = AllComponents().FirstOrDefault(el => el.GetType() == t);

      // if we have none, create one and add it to the components
      if (Utils.IsNull(c) && MustCreateMissingComponents)
      {
        if (Utils.IsNotNull(CreateFunc))
        {
          c = CreateFunc.Invoke(t);
        }
        else
        {
          // Components created here get this container as their only constructor argument.
          c = (Component)Factory.CreateByType(t, new object[] { this });  
        }
        
        // The new component is added before returning, so the next lookup finds it and does not
        // create a second one.
        Components.AddNode(c);
      }
      return c;
    }

    public void ResolveAllDependencies()
    {
      // The list is copied first, because resolving can call ComponentByType, which adds to
      // Components during the loop.
      foreach (Component c in AllComponents().ToArray())
      {        
        Component component = c;
        // A component whose dependencies fail is only logged, and the loop goes on with the rest.
        Execute.Call(() => ResolveDependencies(component), Execute.Mode.NeverFailLogExceptions);
      }
    }

    // resolves injected dependencies
    public void ResolveDependencies(object target)
    {
      // Member properties are filled only while still null, so values that were already set are
      // kept.
      foreach (var pi in target.GetType().GetProperties().Where(el=>el.GetCustomAttributes(typeof(MemberAttribute), true).Any()))
      {
        if(pi.GetValue(target, null) == null) {
          pi.SetValue(target, Factory.CreateByTypeAutoParameters(pi.PropertyType), null);
        }
      }
      foreach (var pi in target.GetType().GetProperties().Where(el=>el.GetCustomAttributes(typeof(InjectAttribute), true).Any()))
      {
        // Inject properties are always overwritten, and become null if no component of that exact
        // type exists and none may be created.
        pi.SetValue(target, ComponentByType(pi.PropertyType), null);
      }
    }
    
    public IEnumerable<Component> AllComponents() {
      if (Utils.IsNotNull(this.Container))
      {
        // The order is this container, its children, its active components and then the parent
        // chain; lookups take the first match in this order.
        return this.ToScalarEnumerable().Concat(Components.Items.Concat(ActiveComponents()).Concat(this.Container.AllComponents()));
      }
      else
      {
        return this.ToScalarEnumerable().Concat(Components.Items.Concat(ActiveComponents()));
      }
    }

    public IEnumerable<CommandBase> AllCommands()
    {
      return from el1 in AllComponents()
             from el2 in el1.Commands
             select el2;
    }

    // component dependent as for some components children nodes are not direct but only active
    // this method returns all specials set components that are not container nodes but 
    // dependent nodes
    public virtual IEnumerable<Component> ActiveComponents()
    {
      // Subclasses override this to expose components that are reachable but are not child nodes.
      return Enumerable.Empty<Component>();
    }
    /*_________________________________________________________________________________________*/
    #endregion
  }
}
