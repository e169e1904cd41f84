/*
 * Backs a navigator that steps through the output nodes of a tree and closes or continues on
 * request. The private constructor, reached through CreateWindowed or CreateIntegrated, creates
 * the Close, Previous, Next and Continue commands through the container's factory and collects
 * them together with any commands the content exposes. Previous and Next search from the content
 * node for the nearest output node whose navigator content is navigatable and select it inside a
 * transaction on IsNavigating. Continue runs the content's warning-continue command the same way.
 * Close only clears IsVisible, so showing and hiding are driven by that document value.
 */
using System;
using System.Linq;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Nodes;
using CalvaTia.Proofing.Nodes;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.Os;
using Utils = MelmeTor.Utils;

namespace CalvaTia.Common.Navigators
{
    public class NavigatorModel : ModelBase, ICommands
    {
        private DocObj<bool> _isNavigating;
        private DocObj<bool> _isVisible;
        private bool _showActivated;
        private INavigatorContent _content;
        private CommandBase _commandPrevious;
        private CommandBase _commandNext;
        private CommandBase _commandClose;
        private CommandBase _commandContinue;
        private CommandCollection _commands;

        /// <summary>
        /// Leaves Container, Content, the flags and every command unset; only the factories build a
        /// usable model.
        /// </summary>
        public NavigatorModel()
        {
        }

        /// <summary>
        /// A null isNavigating or isVisible is replaced by a new document value in the same
        /// container, starting false or true respectively.
        /// </summary>
        private NavigatorModel(
            Container container,
            INavigatorContent content,
            DocObj<bool> isNavigating,
            DocObj<bool> isVisible,
            bool hasFocus)
        {
            Container = container;
            SetContent(content);
            SetIsNavigating(isNavigating ?? new DocObj<bool>(container, false));
            SetIsVisible(isVisible ?? new DocObj<bool>(container, true));
            SetShowActivated(hasFocus);
            SetCommandClose(Container.Factory.CreateCallback(
                container,
                new Action(Close),
                new LocalizedText(w.axo(1580172598))));
            // Escape with no modifier triggers Close.
            CommandClose.Hotkeys = new[] { new Hotkey(Modifiers.None, Keys.Escape) };
            // Previous, Next and Continue are given predicates, so these commands are enabled only
            // when a target exists.
            SetCommandPrevious(Container.Factory.CreateCallback(
                container,
                new Action(Prev),
                new Predicate<object>(Prev),
                new LocalizedText(w.axo(1580172618))));
            SetCommandNext(Container.Factory.CreateCallback(
                container,
                new Action(Next),
                new Predicate<object>(Next),
                new LocalizedText(w.axo(1580172649))));
            SetCommandContinue(Container.Factory.CreateCallback(
                container,
                new Action(Continue),
                new Predicate<object>(Continue),
                new LocalizedText(w.axo(1580178060))));
            var commands = new CommandCollection();
            commands.Add(CommandClose);
            commands.Add(CommandPrevious);
            commands.Add(CommandNext);
            commands.Add(CommandContinue);
            SetCommands(commands);
            // Content commands are appended after the four navigator commands, so Commands holds
            // both sets.
            if (Content is ICommands)
                Commands.AddRange((Content as ICommands).AllCommands());
        }

        /// <summary>
        /// Windowed mode shares the caller's IsNavigating flag and owns a fresh IsVisible that
        /// starts true. hasFocus becomes ShowActivated.
        /// </summary>
        public static NavigatorModel CreateWindowed(Container container, INavigatorContent content, DocObj<bool> isNavigating, bool hasFocus)
        {
            return new NavigatorModel(
                container,
                content,
                isNavigating,
                null,
                hasFocus);
        }

        /// <summary>
        /// Integrated mode shares the caller's IsVisible, so Close hides whatever the caller bound
        /// to it. It owns a fresh IsNavigating that starts false, and ShowActivated is always false
        /// here.
        /// </summary>
        public static NavigatorModel CreateIntegrated(Container container, INavigatorContent content, DocObj<bool> isVisible)
        {
            return new NavigatorModel(
                container,
                content,
                null,
                isVisible,
                false);
        }

        public DocObj<bool> IsNavigating
        {
            get { return _isNavigating; }
        }

        private void SetIsNavigating(DocObj<bool> value)
        {
            _isNavigating = value;
        }

        public DocObj<bool> IsVisible
        {
            get { return _isVisible; }
        }

        private void SetIsVisible(DocObj<bool> value)
        {
            _isVisible = value;
        }

        public bool ShowActivated
        {
            get { return _showActivated; }
        }

        private void SetShowActivated(bool value)
        {
            _showActivated = value;
        }

        public INavigatorContent Content
        {
            get { return _content; }
        }

        private void SetContent(INavigatorContent value)
        {
            _content = value;
        }

        public CommandBase CommandPrevious
        {
            get { return _commandPrevious; }
        }

        private void SetCommandPrevious(CommandBase value)
        {
            _commandPrevious = value;
        }

        public CommandBase CommandNext
        {
            get { return _commandNext; }
        }

        private void SetCommandNext(CommandBase value)
        {
            _commandNext = value;
        }

        public CommandBase CommandClose
        {
            get { return _commandClose; }
        }

        private void SetCommandClose(CommandBase value)
        {
            _commandClose = value;
        }

        public CommandBase CommandContinue
        {
            get { return _commandContinue; }
        }

        private void SetCommandContinue(CommandBase value)
        {
            _commandContinue = value;
        }

        public CommandCollection Commands
        {
            get { return _commands; }
        }

        private void SetCommands(CommandCollection value)
        {
            _commands = value;
        }

        /// <summary>
        /// Content must implement ICommands here. The first command implementing ITaskCommand is
        /// cast to CommandOnOff, and null is returned when there is none.
        /// </summary>
        public CommandBase CommandFix
        {
            get
            {
                return (Content as ICommands).AllCommands().OfType<ITaskCommand>().Cast<CommandOnOff>().FirstOrDefault();
            }
        }

        /// <summary>
        /// Returns null when the content exposes no commands or none of type
        /// CommandWarningContinue; Continue(object) relies on this to disable the command.
        /// </summary>
        public CommandBase QueryCommandContinue
        {
            get
            {
                return !(Content is ICommands) ? null : (Content as ICommands)
                    .AllCommands()
                    .OfType<CommandWarningContinue>()
                    .FirstOrDefault();
            }
        }

        /// <summary>
        /// Content must be a TreeNode. When no later navigatable output node exists, nothing
        /// changes.
        /// </summary>
        private void Next()
        {
            var node = (Content as TreeNode).NextWhere(x => IsNavigatableOutputNode(x));
            if (Utils.IsNotNull(node))
            {
                // The selection is changed inside the transaction created from IsNavigating, the
                // same wrapping that Prev and Continue use.
                using (DocFactory.CreateTransaction(IsNavigating))
                {
                    node.IsSelected.Value = true;
                }
            }
        }

        /// <summary>
        /// Enabled only while the content node belongs to a document and a later navigatable output
        /// node exists.
        /// </summary>
        private bool Next(object parameter)
        {
            return Utils.IsNotNull((Content as TreeNode).Document)
                && Utils.IsNotNull((Content as TreeNode).NextWhere(x => IsNavigatableOutputNode(x)));
        }

        /// <summary>
        /// Mirrors Next, but searches earlier nodes with PrevWhere.
        /// </summary>
        private void Prev()
        {
            var node = (Content as TreeNode).PrevWhere(x => IsNavigatableOutputNode(x));
            if (Utils.IsNotNull(node))
            {
                using (DocFactory.CreateTransaction(IsNavigating))
                {
                    node.IsSelected.Value = true;
                }
            }
        }

        private bool Prev(object parameter)
        {
            return Utils.IsNotNull((Content as TreeNode).Document)
                && Utils.IsNotNull((Content as TreeNode).PrevWhere(x => IsNavigatableOutputNode(x)));
        }

        /// <summary>
        /// QueryCommandContinue is evaluated again here. It is null when the content has no
        /// CommandWarningContinue, which is the case Continue(object) reports as disabled.
        /// </summary>
        private void Continue()
        {
            using (DocFactory.CreateTransaction(IsNavigating))
            {
                QueryCommandContinue.Execute(null);
            }
        }

        private bool Continue(object parameter)
        {
            return Utils.IsNotNull(QueryCommandContinue);
        }

        /// <summary>
        /// A node qualifies only if it is an OutputNode with NavigatorContent set and that content
        /// reports IsNavigatable; any other node type is skipped.
        /// </summary>
        private static bool IsNavigatableOutputNode(TreeNode node)
        {
            var outputNode = node as OutputNode;
            return Utils.IsNotNull(outputNode) && Utils.IsNotNull(outputNode.NavigatorContent) && outputNode.NavigatorContent.IsNavigatable;
        }

        /// <summary>
        /// Only the visibility flag changes; IsNavigating and the current selection are left as
        /// they are.
        /// </summary>
        private void Close()
        {
            IsVisible.Value = false;
        }
    }
}
