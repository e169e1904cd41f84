/*
 * Shows or hides the format painter document, and when the toggle ends up checked it immediately
 * runs the pick-format command to capture the current selection's format.
 */
using System;

using CalvaTia.Common.Commands;
using CalvaTia.FormatPainter.Models;

using MelmeTor.Application.Localization;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.FormatPainter.Commands
{
    public class CommandToggleFormatPainter : CommandToggleComponent<FormatPainterDocument>
    {
        /// <summary>
        /// Without a container argument, the command builds its own test container.
        /// </summary>
        public CommandToggleFormatPainter() :
            this(Container.CreateTestContainer())
        {
        }

        public CommandToggleFormatPainter(Container container) :
            base(container, new IconId("eyedropper"))
        {
            base.AfterCommandExecuted += this.CommandToggleFormatPainter_AfterCommandExecuted;
        }

        public virtual void CommandToggleFormatPainter_AfterCommandExecuted(object sender, EventArgs e)
        {
            // Nothing happens when the toggle turns the painter off; when it is on, the pick runs
            // only if its own CanExecute allows it, and it is started as program-initiated.
            if (IsChecked)
            {
                CommandPickFormat c = base.Container.CommandByType<CommandPickFormat>();
                if (c.CanExecute(null))
                {
                    c.ExecuteProgramInitiated(null);
                }
            }
        }
    }
}
