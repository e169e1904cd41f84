/*
 * Model of the registration pane. It shares the IsRegistered value of Limitations, keeps its own
 * e-mail field that AutofillEmail may fill in the background, and offers register and postpone
 * commands. After each execution of the register command it starts StateCheckLicense for the
 * Limitations component. The settings it lists are the settings-tree descriptions marked as
 * relevant to this pane, queried once on first use.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CalvaTia.Limitations.Commands;
using CalvaTia.Settings;
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.Limitations.Models
{
    public class PaneRegister : ModelBase
    {
        #region Data

        private StateRegister _state;

        private CommandBase _commandRegister;

        private CommandBase _commandPostponeRegistration;

        private ObservableCollection<TreeNodeDescription> _settings;

        private DocObj<bool> _isRegistered;

        private DocObj<string> _email;

        #endregion       

        #region Construction and Destruction

        /// <summary>
        /// Leaves the state, commands and values null.
        /// </summary>
        public PaneRegister()
        {            
        }

        /// <summary>
        /// Email and CommandRegister are created before AutofillEmail starts, because StartAsync
        /// reads Pane.Email straight away and Write later sets it and may run CommandRegister.
        /// </summary>
        public PaneRegister(Container container, StateRegister state)
            : base(container)
        {
            State = state;

            // This is the same DocObj as Limitations.IsRegistered, not a copy, so changes made
            // through it reach Limitations and its IsRegistered_PropertyChanged handler.
            IsRegistered = Container.ComponentByType<Limitations>().IsRegistered;
            Email = new DocObj<string>(Container);
            CommandRegister = Container.Factory.Create<CommandRegister>(Container, this);
            CommandPostponeRegistration = Container.Factory.Create<CommandPostponeRegistration>(Container, IsRegistered);

            CommandRegister.AfterCommandExecuted += CommandRegister_AfterCommandExecuted;

            Container.Factory.Create<AutofillEmail>(Container, this).StartAsync();
        }

        #endregion

        #region Functions

        /// <summary>
        /// Virtual, so a subclass can change which settings the pane lists. It filters all
        /// settings-tree children down to TreeNodeDescription nodes with IsRelevantForPaneRegister
        /// set.
        /// </summary>
        public virtual IEnumerable<TreeNodeDescription> QuerySettings()
        {
            return
                Container.ComponentByType<CalvaTia.Settings.Settings>()
                         .AllChildren()
                         .OfType<TreeNodeDescription>()
                         .Where(value => value.IsRelevantForPaneRegister);
        }

        public void SwitchToCheckLicense()
        {
            Container.Factory.Create<StateCheckLicense>(
                Container.ComponentByType<CalvaTia.Limitations.Limitations>()).Start();
        }

        #endregion

        #region Properties

        public StateRegister State
        {
            get { return _state; }
            set { _state = value; }
        }

        public CommandBase CommandRegister
        {
            get { return _commandRegister; }
            private set { _commandRegister = value; }
        }

        public CommandBase CommandPostponeRegistration
        {
            get { return _commandPostponeRegistration; }
            private set { _commandPostponeRegistration = value; }
        }

        public ObservableCollection<TreeNodeDescription> Settings
        {
            get
            {
                // Queried once and then cached, so later changes to the settings tree are not
                // reflected in this collection.
                if (Utils.IsNull(_settings))
                {
                    _settings = new ObservableCollection<TreeNodeDescription>(QuerySettings());
                }
                return _settings;
            }
        }

        public DocObj<bool> IsRegistered
        {
            get { return _isRegistered; }
            set { _isRegistered = value; }
        }

        public DocObj<string> Email
        {
            get { return _email; }
            set { _email = value; }
        }

        #endregion

        private void CommandRegister_AfterCommandExecuted(object sender, System.EventArgs e)
        {
            SwitchToCheckLicense();
        }
    }
}
