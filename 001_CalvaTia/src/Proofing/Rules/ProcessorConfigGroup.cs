/*
 * Holds processor configurations under one tree node and keeps a group-wide enabled flag in step
 * with its children in both directions. Setting the group flag pushes the value down to every
 * child config. Adding, removing or toggling a child recomputes the group flag as true when any
 * child is enabled. Two flags stop the two directions from feeding back into each other, and
 * children are sorted by ProcessorConfigComparer.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

using MelmeTor.Application.Localization;
using MelmeTor.Model;
using MelmeTor.Extensions;
using MelmeTor.Patterns;

using CalvaTia.Common.Models;
using CalvaTia.Proofing.Warnings;

namespace CalvaTia.Proofing.Rules
{
  public class ProcessorConfigGroup : TreeNode
  {
    /// <summary>
    /// True only while init writes the group flag, so OnGroupIsEnabledChanged does not push that
    /// recomputed value back down to the children.
    /// </summary>
    private bool _isUserChanged;
    /// <summary>
    /// True only while the group writes its children's flags, so init ignores the change
    /// notifications those writes raise.
    /// </summary>
    private bool _internalChange;

    public ProcessorConfigGroup(MelmeTor.Model.Container container) : base(container)
    {
      IsExpanded.Value = true;
      
      this.IsEnabled = new MelmeTor.Model.DocObj<System.Boolean>(container);
      this.Title = new MelmeTor.Model.DocObj<MelmeTor.Application.Localization.LocalizedText>(container);

      SortingComparer = Singleton<ProcessorConfigComparer>.Instance;
      // Both handlers are attached after IsEnabled is created, and before the second constructor
      // adds any items.
      this.MessageReceived += OnMessageReceived;
      this.IsEnabled.PropertyChanged += OnGroupIsEnabledChanged;
    }

    public ProcessorConfigGroup(MelmeTor.Model.Container container, IEnumerable<MelmeTor.Model.TreeNode> items) : this(container)
    {
      AddNodeRange(items);
    }
    
    public MelmeTor.Model.DocObj<System.Boolean> IsEnabled
    {
      get;
      private set;
    }

    public MelmeTor.Model.DocObj<MelmeTor.Application.Localization.LocalizedText> Title
    {
      get;
      private set;
    }

    public LocalizedText ToolTip
    {
      get
      {
        // The category is shown only when all child configs share exactly one category. For
        // example, children in A and A give "A", while A and B, or no children, give an empty
        // string.
        var categories = Children.OfType<ProcessorConfig>().Select(c => c.WarningCategory).Distinct();
        var category = categories.Count() == 1 ? categories.First().ToString() : string.Empty;
        return Texts.ToolTip<ProcessorConfigGroup>(new object[] { category });
      }
    }

    void OnMessageReceived(object sender, TreeNodeMessage e)
    {
      if ( (e as TreeNodeAddedMessage) != null )
      {
        // Each added config's flag is watched so that toggling a single child recomputes the group
        // flag.
        foreach (var item in (e as TreeNodeAddedMessage).Nodes.OfType<ProcessorConfig>())
          item.IsEnabled.PropertyChanged += OnIsEnableChanged;

        init();
        return;
      }

      if ( (e as TreeNodeRemovedMessage) != null )
      {
        // Unsubscribing here keeps a removed config from updating this group's flag.
        foreach (var item in (e as TreeNodeRemovedMessage).Nodes.OfType<ProcessorConfig>())
          item.IsEnabled.PropertyChanged -= OnIsEnableChanged;

        init();
      }
    }

    private void OnIsEnableChanged(object sender, PropertyChangedEventArgs e)
    {
      init();
    }

    private void OnGroupIsEnabledChanged(object sender, PropertyChangedEventArgs e)
    {
      if ( ! _isUserChanged )
      {
        set_InternalChangeState(true);
        // For example, unchecking the group sets every child to false. Each resulting child
        // notification reaches init, which returns at once.
        Children.OfType<ProcessorConfig>().ForEach_DEPRECATED(c => c.IsEnabled.Value = IsEnabled.Value );
        set_InternalChangeState(false);
      }
    }

    private void init()
    {
      if ( get_InternalChangeState() )
        return;

      set_UserChangedState(true);
      // This is an OR over the children: false and true give true, and no children give false.
      IsEnabled.Value = Children.OfType<ProcessorConfig>().Aggregate(false, (old, current) => old || current.IsEnabled.Value);
      set_UserChangedState(false);
    }

    private bool get_UserChangedState()
    {
      return _isUserChanged;
    }

    private void set_UserChangedState(bool value)
    {
      _isUserChanged = value;
    }

    private bool get_InternalChangeState()
    {
      return _internalChange;
    }

    private void set_InternalChangeState(bool value)
    {
      _internalChange = value;
    }
  }
}
