/*
 * Defines a display message that carries a CommandFullSlideProof, built for a given company and
 * follow-up configuration, together with an initially empty link for the message's primary button.
 */
using CalvaTia.Configuration.Commands;
using CalvaTia.Support;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Application.Messages;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.Limitations.Messages
{
    public class MessageFullSlideProof : Message
    {
        private CommandBase _commandFullSlideProof;

        /// <summary>
        /// Works on a test container and creates only the link, leaving CommandFullSlideProof null.
        /// </summary>
        public MessageFullSlideProof() : base(Container.CreateTestContainer())
        {
            LinkButtonPrimary = new DocObj<string>(Container);
        }

        #region Constructors and Destructors

        public MessageFullSlideProof(Container container, string company, string configurationFollowUp)
            : base(container)
        {
            // Built by the container's factory from the company and follow-up configuration that
            // were passed in.
            CommandFullSlideProof = container.Factory.Create<CommandFullSlideProof>(container, company, configurationFollowUp);
            LinkButtonPrimary = new DocObj<string>(container);
        }

        #endregion

        #region Properties

        public CommandBase CommandFullSlideProof
        {
            get { return _commandFullSlideProof; }
            private set { _commandFullSlideProof = value; }
        }

        /// <summary>
        /// The address that the message's primary button opens.
        /// </summary>
        public DocObj<string> LinkButtonPrimary { get; private set; }

        #endregion
    }
}
