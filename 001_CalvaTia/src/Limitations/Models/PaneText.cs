/*
 * Holds what a simple message pane shows: an icon, a localized title and body, and an OK command.
 * Other models create it through the container factory and pass it to a window or to Limitations
 * for display.
 */
using CalvaTia.Common.Models;
using CalvaTia.WindowManagement;

using CalvaTia.WindowManagement.Models;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using MelmeTor.Extensions;
using MelmeTor.Model.Commands;

namespace CalvaTia.Limitations.Models {
    public class PaneText : ModelBase {
        public PaneText() {
        }

        public PaneText(Container container, Icons icon, LocalizedText title, LocalizedText text)
            : base(container) {
            Icon = icon;
            Title = title;
            Text = text;
            // Each pane gets its own OK command from the factory. The parameterless constructor
            // leaves this and the other properties null.
            CommandPaneOK = Container.Factory.Create<Commands.CommandPaneOK>(Container);
        }

        public Icons Icon {
            get;
            private set;
        }

        public LocalizedText Title {
            get;
            private set;
        }

        public LocalizedText Text {
            get;
            private set;
        }

        public CommandBase CommandPaneOK {
            get;
            set;
        }
    }
}
