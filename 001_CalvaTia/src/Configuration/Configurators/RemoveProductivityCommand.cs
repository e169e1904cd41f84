/*
 * Removes named commands from named command groups of a ProductivityDocument, waiting until the
 * document raises EventAfterInit. GroupsAndCommands maps a group key suffix to the command ids to
 * drop from that group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.Model.Configurators;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using CalvaTia.Productivity.Models;

namespace CalvaTia.Configuration.Configurators
{
  public class RemoveProductivityCommand : BaseConfigurator<ProductivityDocument>
  {
    public IDictionary<string, IEnumerable<string>> GroupsAndCommands { get; set; }

    public RemoveProductivityCommand(IDictionary<string, IEnumerable<string>> groupsAndCommands)
    {
      GroupsAndCommands = groupsAndCommands;
    }

    public void OnAfterInit(object sender, EventArgs e)
    {
      var productivityDocument = sender as ProductivityDocument;

      foreach (var commandGroup in GroupsAndCommands)
      {
        // The group's localized key is built from the assembly name and the dictionary key, so the
        // key Tools gives User.Command.<assembly>.Group.Tools.
        var group = new LocalizedText("User.Command.{0}.Group.{1}".Format(Model.AssemblyInfo.Default.AssemblyName, commandGroup.Key));
        // First throws if no group matches the key, or if any listed id has no matching command in
        // the document's Commands.
        productivityDocument.CommandGroups
          .First(g => g.Header.Key == group.Key)
          .Commands.RemoveRangeRef(commandGroup.Value.Select(id => productivityDocument.Commands.First(c => c.Id == id)));
      }
    }

    protected override void ConfigureImpl(Container container, ProductivityDocument target)
    {
      target.EventAfterInit += OnAfterInit;
    }

    protected override void UnconfigureImpl(Container container)
    {
    }
  }
}
