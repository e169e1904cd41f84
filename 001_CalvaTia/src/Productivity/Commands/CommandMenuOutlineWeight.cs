/*
 * Builds the outline weight menu: one toggle command for each entry in WEIGHTS, then a separator,
 * then a command for the line styles dialog.
 */
using CalvaTia.PptApi.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.Productivity.Commands
{
    public class CommandMenuOutlineWeight : CommandMenu
    {
        /// <summary>
        /// Nine weights in ascending order; 3/2F, 9/4F and 9/2F give 1.5, 2.25 and 4.5.
        /// </summary>
        public static readonly float[] WEIGHTS = new float[] 
        { 
            0.25F,  0.50F,  0.75F,  1F,  3/2F,  9/4F,  3F,  9/2F,  6F 
        };

        public CommandMenuOutlineWeight(Container container) : base(container, new IconId("Command-Icon-Menu-Outline-Weight"))
        {
            foreach (float weigth in WEIGHTS)
            {
                // Each toggle is registered both in the container and in this menu, in the order
                // the weights are listed.
                var commandToggleOutlineWeight = Container.Factory.Create<CommandToggleOutlineWeight>(container, weigth);
                Container.Commands.Add(commandToggleOutlineWeight);
                Commands.Add(commandToggleOutlineWeight);
            }
            // The separator is added only to the menu, not to the container's commands.
            Commands.Add(Container.Factory.Create<CommandSeparator>());
            var commandOutlineStyle = Container.Factory.Create<CommandPptBase>(container, MsoIds.LineStylesDialog, new IconId("Command-Icon-Menu-Draw-Line-Color"));
            Container.Commands.Add(commandOutlineStyle);
            Commands.Add(commandOutlineStyle);
        }
    }
}
