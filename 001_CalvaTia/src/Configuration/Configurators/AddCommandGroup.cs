/*
 * On configure, inserts a new command group titled Title at the front of a Productivity
 * component's CommandGroups; unconfiguring leaves the group in place.
 */
using System.Collections.Generic;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.Model.Configurators;
using CalvaTia.Productivity;
using CalvaTia.Productivity.Models;

namespace CalvaTia.Configuration.Configurators
{
  public class AddCommandGroup : BaseConfigurator<Productivity.Productivity>
  {
    public string Title { get; set; }

    public System.Func<IEnumerable<CommandBase>> CreateCommands { get; set; }

    public AddCommandGroup(string title, System.Func<IEnumerable<CommandBase>> createCommands)
    {
      Title = title;
      CreateCommands = createCommands;
    }

    protected override void ConfigureImpl(Container container, Productivity.Productivity target)
    {
      // The CreateCommands delegate runs once per configure, and index 0 puts the group before any
      // existing groups.
      target.CommandGroups.Insert(0, new CommandGroup(container, Title, CreateCommands()));
    }

    protected override void UnconfigureImpl(Container container)
    {
    }
  }
}
