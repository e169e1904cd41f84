/*
 * Serves as a tree node for an application component. It owns a CommandCollection created in its
 * constructor and a title. Init and Exit set and clear IsInitialized; overrides that skip the base
 * call leave the flag unchanged. BeforeInit and AfterInit raise their events with null arguments,
 * and the Session parameter is not passed on. The remaining virtual methods return empty
 * sequences, so components that add no document components or settings need no override.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelmeTor.Application.Deployment;
using MelmeTor.Application.Localization;

namespace MelmeTor.Model
{
  // base for application components providing commands
  public class Component : TreeNode, ICommands, IDocument
  {
    public CommandCollection Commands { get {return m_Commands;} }
    CommandCollection m_Commands;
    /// <summary>
    /// Commands has no public setter, so the collection is replaced only through this method.
    /// </summary>
    void SetCommands(CommandCollection commands) {m_Commands = commands;}

    public DocObj<LocalizedText> Title { get {return m_Title;} set {m_Title = value;} }
    DocObj<LocalizedText> m_Title;
    
    public bool IsInitialized { get {return m_IsInitialized;} set {m_IsInitialized = value;} }
    bool m_IsInitialized;

    public bool IsShowingSettings { get {return m_IsShowingSettings;} set {m_IsShowingSettings = value;} }
    bool m_IsShowingSettings;

    public Component(Container container) : base(container)
    {
      SetCommands(new CommandCollection());
      // Components show settings unless a subclass or caller sets this to false.
      IsShowingSettings = true;
    }

    public virtual void Init() { IsInitialized = true; }
    public virtual void Exit() { IsInitialized = false; }

    // events of components global to the application. Argument "e" is always null.
    public event EventHandler EventBeforeInit;
    public event EventHandler EventAfterInit;
    /// <summary>
    /// The handler is read once, checked against null and then invoked, so a component with no
    /// subscribers does nothing.
    /// </summary>
    public virtual void BeforeInit(Session e)  { if(EventBeforeInit != null) EventBeforeInit.Invoke(this,null); }
    public virtual void AfterInit(Session e)  { if(EventAfterInit != null) EventAfterInit.Invoke(this,null); }

    public virtual void InitCommands()
    {
    }
    
    /// <summary>
    /// The parent container is passed for subclasses that create document components; the base
    /// returns no components.
    /// </summary>
    public virtual IEnumerable<Component> CreateDocumentComponent(Container parent)
    {
      return Enumerable.Empty<Component>();
    }

    public virtual IEnumerable<TreeNode> CreateSettings()
    {
      return Enumerable.Empty<TreeNode>();
    }

    public override string ToString()
    {
      return GetType().Name;
    }
  }
}
