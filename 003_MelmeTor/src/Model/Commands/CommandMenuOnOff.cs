/*
 * Keeps a menu of on/off commands behaving like a radio group. Every command added to Commands
 * gets a PropertyChanged handler and loses it on removal. When one command raises "IsChecked", the
 * handler unchecks all other CommandCustomOnOff entries and reports a new SelectedCommand. If
 * IsAtLeastOneSelected is set and nothing ends up checked, the first on/off command is checked
 * again, both after collection changes and after IsChecked changes.
 */
using System.Collections.Generic;
using MelmeTor.Application.Localization;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using MelmeTor.Patterns;
using MelmeTor.Logging;

namespace MelmeTor.Model.Commands
{
  public class CommandMenuOnOff : CommandMenu
  {
    /// <summary>
    /// The handler is attached before Transaction is assigned, so an IsChecked change raised during
    /// the base constructor would read a null Transaction.
    /// </summary>
    public CommandMenuOnOff(Container container, LocalizedText id, IconId icon) : base(container, id, icon)
    {
      Commands.CollectionChanged += OnCommandsCollectionChanged;
      Transaction = new DocObj<int>(Container);
    }
    
    // handle command collection changes
    void OnCommandsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      // update event handler of removed commands
      if(e.OldItems.IsNotNull())
        foreach(CommandBase command in e.OldItems.Cast<CommandBase>())
          command.PropertyChanged -= OnCommandPropertyChanged;

      // update event handler of new commands
      if(e.NewItems.IsNotNull())                   
        foreach(CommandBase command in e.NewItems.Cast<CommandBase>())
          command.PropertyChanged += OnCommandPropertyChanged;

      // Runs after every add or remove, so removing the checked command with IsAtLeastOneSelected
      // set moves the check to the first remaining on/off command.
      SelectFirstIfNoneSelected();
    }
    
    // handle changes to "IsChecked" of the commands
    void OnCommandPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // The handler is attached to every CommandBase in Commands, so the name filter ignores other
      // property changes. It acts only while Transaction.Value is 0. The unchecking loop runs
      // inside a transaction built on that same object, and the nested IsChecked notifications
      // that loop raises check the same counter.
      if(e.PropertyName == "IsChecked" && Transaction.Value == 0)
      {
        using(DocFactory.CreateTransaction(Transaction))
        {
          // A command stays checked only if it is the sender and is still checked. For example, if
          // A was checked and B becomes checked, A is set to false and B stays true. If the sender
          // unchecked itself, every command ends up false.
          foreach(CommandCustomOnOff command in CommandsOnOff)
            command.IsChecked = (command == sender) && command.IsChecked;
        }
        
        // Raised by hand because SelectedCommand is computed on each read and has no backing
        // field.
        InternalNotifyPropertyChanged("SelectedCommand");
        
        // Covers the case where the user unchecked the only checked entry: the first command is
        // re-checked through SetIsCheckedProgramInitiated.
        SelectFirstIfNoneSelected();
      }
    }
    
    // selects the first command if a selection is required but none is selected
    void SelectFirstIfNoneSelected()
    {
      if(IsAtLeastOneSelected && SelectedCommand.IsNull() && CommandsOnOff.Any())
        CommandsOnOff.First().SetIsCheckedProgramInitiated(true);
    }
    
    /// <summary>
    /// Returns the first checked command in collection order, or null when none is checked.
    /// </summary>
    public CommandCustomOnOff SelectedCommand { get {return CommandsOnOff.FirstOrDefault(a => a.IsChecked);} }
    /// <summary>
    /// Filters Commands on each call, so separators and other command types are skipped and the
    /// result reflects the live collection.
    /// </summary>
    public IEnumerable<CommandCustomOnOff> CommandsOnOff { get {return Commands.OfType<CommandCustomOnOff>();} }
    public DocObj<int> Transaction { get {return m_Transaction;} set {m_Transaction = value;} }
    /// <summary>
    /// Defaults to false, so an empty selection is allowed unless a caller sets this.
    /// </summary>
    public bool IsAtLeastOneSelected { get {return m_IsAtLeastOneSelected;} set {m_IsAtLeastOneSelected = value;} }

    DocObj<int> m_Transaction;
    bool m_IsAtLeastOneSelected;
  }
}
