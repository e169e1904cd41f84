/*
 * View model for an in-app message box window: a title, message text, optional extra content and a
 * list of commands rendered as buttons. Every constructor chains to the container-only one, which
 * creates the observable values with their defaults, and then fills in title, message, content and
 * commands. Buttons given as enum values become callback commands from the container's factory,
 * each captioned by a localization key. Commands passed in directly are used as given, apart from
 * the hiding hook below. Any command passed through PrepareCommand sets the inherited IsVisible to
 * false just before it executes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace MelmeTor.UI
{
    public partial class MessageBoxModel : WindowModelBase
    {
        /// <summary>
        /// Defaults are: message shown, commands not ignored and a maximum width of 440. Message
        /// starts without a value.
        /// </summary>
        public MessageBoxModel(Container container)
            : base(container)
        {
            Message = new DocObj<string>(container);
            Commands = new ObservableCollection<ICommand>();
            ShowMessage = new DocObj<bool>(container, true);
            IgnoreCommands = new DocObj<bool>(container, false);
            MaxWidth = new DocObj<int>(container, 440);
        }

        public MessageBoxModel(Container container, LocalizedText title, LocalizedText message)
            : this(container, title.ToString(), message.ToString())
        { }

        public MessageBoxModel(Container container, LocalizedText title, LocalizedText message, params Button[] buttons)
            : this(container, title.ToString(), message.ToString(), buttons)
        { }

        public MessageBoxModel(Container container, LocalizedText title, LocalizedText message, object content, params Button[] buttons)
            : this(container, title.ToString(), message.ToString(), content, buttons)
        { }

        public MessageBoxModel(Container container, LocalizedText title, LocalizedText message, object content, IEnumerable<CommandBase> commands)
            : this(container, title.ToString(), message.ToString(), content, commands)
        { }

        /// <summary>
        /// With no buttons given, the box gets a single OK button.
        /// </summary>
        public MessageBoxModel(Container container, string title, string message)
            : this(container, title, message, Button.OK)
        { }

        /// <summary>
        /// Each button becomes a command in argument order, so the command list follows the order
        /// of the buttons.
        /// </summary>
        public MessageBoxModel(Container container, string title, string message, params Button[] buttons)
            : this(container)
        {
            Title.Value = title;
            Message.Value = message;

            Commands.AddRange(buttons.Select(MapButtonToCommand));            
        }

        /// <summary>
        /// Content is set after the chained constructor has already added the button commands.
        /// </summary>
        public MessageBoxModel(Container container, string title, string message, object content, params Button[] buttons)
            : this(container, title, message, buttons)
        {
            Content = content;
        }

        /// <summary>
        /// Each supplied command gets the hiding hook before it is added to Commands.
        /// </summary>
        public MessageBoxModel(Container container, string title, string message, object content, IEnumerable<CommandBase> commands)
            : this(container)
        {
            Title.Value = title;
            Message.Value = message;
            Content = content;

            foreach (var command in commands)
            {
                PrepareAndAddCommand(command);
            }
        }

        /// <summary>
        /// The lambda captures the button value, so each command passes its own button to
        /// OnCommandActionFromButton.
        /// </summary>
        protected ICommand CreateCommand(Button button)
        {
            CommandBase cmd = Container.Factory.CreateCallback(Container, () => OnCommandActionFromButton(button), CommandCaption(button));
            PrepareCommand(cmd);
            return cmd;
        }

        /// <summary>
        /// AddCommand alone adds a command without the hook that hides the window; this method adds
        /// the command with it.
        /// </summary>
        public void PrepareAndAddCommand(CommandBase command)
        {
            PrepareCommand(command);
            AddCommand(command);
        }

        public void PrepareCommand(CommandBase command)
        {
            // Each call adds another subscription, so preparing the same command twice runs the
            // handler twice.
            command.BeforeCommandExecuted += OnCommandBeforeCommandExecuted;
        }

        public void AddCommand(CommandBase command)
        {
            Commands.Add(command);
        }

        public void OnCommandBeforeCommandExecuted(object sender, EventArgs eventArgs)
        {
            IsVisible.Value = false;
        }

        public DocObj<string> Message { get; private set; }
        public DocObj<bool> ShowMessage { get; private set; }
        public object Content { get; private set; }
        public ObservableCollection<ICommand> Commands { get; private set; }
        /// <summary>
        /// Defaults to Button.Undefined until assigned.
        /// </summary>
        public Button Pressed { get; set; }
        public DocObj<bool> IgnoreCommands { get; set; }
        public DocObj<int> MaxWidth { get; set; }

        /// <summary>
        /// The key is the prefix plus the enum name. For example, Button.StartTrial gives
        /// "UI-MessageBox-ButtonStartTrial".
        /// </summary>
        public static LocalizedText CommandCaption(Button button)
        {
            return new LocalizedText("UI-MessageBox-Button" + button.ToString());
        }

        private ICommand MapButtonToCommand(Button arg)
        {
            return CreateCommand(arg);
        }

        /// <summary>
        /// Undefined is the zero value, and so the default of any unassigned Button such as
        /// Pressed.
        /// </summary>
        public enum Button
        {
            Undefined,
            OK,
            Cancel,
            StartTrial,
            Continue,
            Yes,
            No
        }
    }
}
