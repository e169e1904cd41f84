/*
 * Defines the trial message. It mirrors the title and text of a trial check's status message and
 * offers commands to open the webshop and to unlock. The constructor subscribes to the status
 * message and copies it once, so later status changes are reflected in the message.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using CalvaTia.Limitations.Commands;
using MelmeTor;
using MelmeTor.Application.Limitations;
using MelmeTor.Application.Localization;
using MelmeTor.Application.Messages;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using Container = MelmeTor.Model.Container;

namespace CalvaTia.Limitations.Messages
{
    public class MessageTrial : TextMessage
    {
        #region Data

        private ITrialCheck _trialCheck;

        private ObservableCollection<CommandBase> _commands;

        #endregion

        #region Constructors and Destructors

        public MessageTrial() : base(Container.CreateTestContainer()) {}

        /// <summary>
        /// trialCheck must be non-null, because its StatusMessage is subscribed to at once. Source
        /// is the Limitations component, so that component's state changes can remove this message
        /// by source.
        /// </summary>
        public MessageTrial(Container container, ITrialCheck trialCheck)
            : base(container)
        {
            TrialCheck = trialCheck;
            TrialCheck.StatusMessage.PropertyChanged += TrialCheck_PropertyChanged;

            Source = Container.ComponentByType<Limitations>();

            // Construct the embedded commmands.
            var commands = new ObservableCollection<CommandBase>
                               {
                                    Container.Factory.Create<CommandOpenWebshop>(Container),
                                    Container.Factory.Create<CommandUnlock>(Container)
                               };
            Commands = commands;

            UpdateMessage();
        }

        #endregion

        #region Properties

        public ITrialCheck TrialCheck
        {
            get { return _trialCheck; }
            private set { _trialCheck = value; }
        }

        public ObservableCollection<CommandBase> Commands
        {
            get { return _commands; }
            set { _commands = value; }
        }

        #endregion

        /// <summary>
        /// Copies the current title and text values, not the DocObjs themselves. With no trial
        /// check, as after the test constructor, both are set to empty text.
        /// </summary>
        public void UpdateMessage()
        {
            if (Utils.IsNotNull(TrialCheck))
            {
                Title.Value = TrialCheck.StatusMessage.Value.Title.Value;
                Message.Value = TrialCheck.StatusMessage.Value.Message.Value;
            }
            else
            {
                // Clean up the title and the message.
                Title.Value = LocalizedText.Empty;
                Message.Value = LocalizedText.Empty;
            }
        }

        /// <summary>
        /// Reacts to any property change on the status message by copying both texts again.
        /// </summary>
        private void TrialCheck_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateMessage();
        }
    }
}
