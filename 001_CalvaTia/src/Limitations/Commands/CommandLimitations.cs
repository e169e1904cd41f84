/*
 * Guards chosen command types against use once the trial has expired. It listens to the container
 * factory's ObjectCreated event and hooks BeforeCommandExecuted on every created object whose
 * exact type is in CommandTypes. When such a command is about to run while the Limitations state
 * is StateTrialExpired, a modal message box built from ModelTrialExpired is shown.
 */
namespace CalvaTia.Limitations.Commands
{
    using System;
    using System.Collections.Generic;
    using CalvaTia.Limitations.Models;
    using ViewManager = MelmeTor.UI.ViewManager;
    using MelmeTor.Application.Localization;
    using MelmeTor.Application.Preferences;
    using MelmeTor.Extensions;
    using MelmeTor.Model;
    using MelmeTor.Model.Commands;
    using MelmeTor.Os;
    using MelmeTor.UI;
    public class CommandLimitations
    {
        #region Private Fields

        private Container _container;
        private HashSet<Type> _types;

        #endregion Private Fields

        #region Public Constructors

        public CommandLimitations(Container container)
        {
            // Types must be added before the matching commands are created, because the check
            // happens only at creation time; objects created earlier are never hooked.
            CommandTypes = new HashSet<Type>();

            this.Container = container;
            this.Container.Factory.ObjectCreated += Factory_ObjectCreated;
        }

        #endregion Public Constructors

        #region Public Methods

        public void AddTypes(params Type[] type)
        {
            CommandTypes.AddRange(type);
        }

        #endregion Public Methods

        #region Public Properties

        public Container Container
        {
            get { return _container; }
            set { _container = value; }
        }

        public HashSet<Type> CommandTypes
        {
            get { return _types; }
            set { _types = value; }
        }

        #endregion Public Properties

        #region Public Methods


        public bool IsLimited()
        {
            return Container.ComponentByType<Limitations>().State.Value is StateTrialExpired;
        }

        public void ShowLimitationMessage()
        {
            var model = Container.Factory.Create<ModelTrialExpired>(Container);

            var msg = new MessageBoxModel(
                Container,
                new LocalizedText(Consts.LIMITATION_MSG_BOX_TITLE).ToString(),
                new LocalizedText(Consts.LIMITATION_MSG_BOX_INFO).ToString(),
                model,
                new CommandBase[0]);

            foreach (var cmd in model.Commands)
            {
                msg.PrepareCommand(cmd);
                
                if (cmd is CommandTrialExpiredPostpone) { continue; }
                
                // Every command from the model except the postpone command throws
                // UserCanceledException after it has run.
                cmd.AfterCommandExecuted += (_, __) => UserCanceledException.Throw();
            }

            Container.ComponentByType<UiHub.UiHub>().ShowWindow(msg, ViewManager.WindowShowMode.Modal);
        }

        #endregion Public Methods

        #region Private Methods

        private void Factory_ObjectCreated(object sender, ObjectCreatedEventArgs e)
        {
            // Contains matches the exact runtime type, not base types. The object is cast with as,
            // so a listed type must derive from CommandBase or the subscription runs on null.
            if (CommandTypes.Contains(e.Type))
            {
                (e.Object as CommandBase).BeforeCommandExecuted += CommandLimitations_BeforeCommandExecuted;
            }
        }

        private void CommandLimitations_BeforeCommandExecuted(object sender, EventArgs e)
        {
            if (IsLimited())
            {
                ShowLimitationMessage();
            }
        }

        #endregion Private Methods
    }
}
