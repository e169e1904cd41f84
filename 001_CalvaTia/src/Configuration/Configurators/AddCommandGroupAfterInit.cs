/*
 * Inserts a command group like a direct insert, but later: configuring only subscribes to the
 * Productivity target's EventAfterInit. When that event fires, the handler inserts the group at
 * index 0.
 */
using System;
using System.Collections.Generic;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.Model.Configurators;
using CalvaTia.Productivity;
using CalvaTia.Productivity.Models;

namespace CalvaTia.Configuration.Configurators
{
  public class AddCommandGroupAfterInit : BaseConfigurator<Productivity.Productivity>
  {
    public string Title { get; set; }

    public System.Func<IEnumerable<CommandBase>> CreateCommands { get; set; }

    public AddCommandGroupAfterInit(string title, System.Func<IEnumerable<CommandBase>> createCommands)
    {
      Title = title;
      CreateCommands = createCommands;
    }

    public void OnAfterInit(object sender, EventArgs e)
    {
      // The sender is expected to be the Productivity that raised the event, and its Container is
      // passed to the new group.
      var productivity= sender as Productivity.Productivity;
      productivity.CommandGroups.Insert(0, new CommandGroup(productivity.Container, Title, CreateCommands()));
    }

    protected override void ConfigureImpl(Container container, Productivity.Productivity target)
    {
      target.EventAfterInit += OnAfterInit;
    }

    protected override void UnconfigureImpl(Container container)
    {
    }
  }
}
