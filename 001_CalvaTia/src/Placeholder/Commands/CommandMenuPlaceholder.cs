/*
 * Rebuilds the placeholder menu from the active presentation on every Update. The first section
 * lists commands for named slide-master shapes that lack the presentation-wide marker, followed by
 * PowerPoint placeholder types from the selected slide, under one separator. Master-wide names get
 * their own section, led by an update command. The menu is enabled only while an active window
 * context exists.
 */
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.PptApi;
using CalvaTia.WindowManagement;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.Placeholder.Commands
{
    public class CommandMenuPlaceholder : CommandMenu
    {
        public CommandMenuPlaceholder(Container container)
            : base(container, new IconId("CommandMenuPlaceholder"))
        {
        }

        public override bool CanExecute(object parameter)
        {
            return Container.ComponentByType<WindowManagement.WindowManagement>().ActiveWindowContext.IsNotNull();
        }

        public override void Update()
        {
            // Cleared first, so repeated updates do not pile up commands.
            Commands.Clear();
        
            Presentation presentation = Container.ComponentByType<WindowManagement.WindowManagement>().ActiveWindowContext.Presentation;

            // One insert command is built per placeholder type found on the selected slide.
            CommandInsertPptPlaceholder[] pptCommands = CommandInsertPptPlaceholder.ExtractPlaceholderTypes(Container.ComponentByType<PptApi.PptApi>().SelectedSlide(true)).Select(
                                           a => Container.Factory.Create<CommandInsertPptPlaceholder>(Container, a))
                                       .ToArray();

            // Names without the presentation-wide marker go in the first section.
            CommandInsertSpPlaceholder[] cliparts = CommandInsertSpPlaceholder.ExtractPlaceholderNames(presentation).Where(a => !CommandInsertSpPlaceholder.IsMasterPlaceholder(a))
                                     .Select(a => Container.Factory.Create<CommandInsertSpPlaceholder>(Container, a))
                                     .ToArray();

            // The separator is added only if at least one command follows it.
            if (pptCommands.Any() || cliparts.Any())
            {
                Commands.Add(
                    Container.Factory.Create<CommandSeparator>(
                        new LocalizedText(GetType().Name + "SeparatorPlaceholders")));
                // Named-shape commands come before the PowerPoint placeholder commands.
                Commands.AddRange(cliparts);
                Commands.AddRange(pptCommands);
            }

            // The names are extracted a second time with the opposite filter, giving the
            // master-wide entries.
            CommandInsertSpPlaceholder[] masters = CommandInsertSpPlaceholder.ExtractPlaceholderNames(presentation).Where(
                                                    CommandInsertSpPlaceholder.IsMasterPlaceholder)
                                     .Select(a => Container.Factory.Create<CommandInsertSpPlaceholder>(Container, a))
                                     .ToArray();

            if (masters.Any())
            {
                Commands.Add(
                    Container.Factory.Create<CommandSeparator>(
                        new LocalizedText(GetType().Name + "SeparatorMasters")));
                // The update command sits between the section separator and a plain separator,
                // ahead of the master entries.
                Commands.Add(Container.Factory.Create<CommandUpdatePlaceholders>(Container));
                Commands.Add(Container.Factory.Create<CommandSeparator>());
                Commands.AddRange(masters);
            }
        }

    }
}
