/*
 * Defines a text message with an empty title and the given text. Its Source is the Limitations
 * component, the same object that Limitations.OnStateChanged passes to RemoveMessageBySource.
 */
using MelmeTor.Application.Localization;
using MelmeTor.Application.Messages;
using MelmeTor.Model;

namespace CalvaTia.Limitations.Messages
{
    public class MessageProgress : TextMessage
    {
        #region Constructors and Destructors

        public MessageProgress() : base(Container.CreateTestContainer()) {}

        public MessageProgress(Container container, LocalizedText text)
            : base(container, LocalizedText.Empty, text)
        {
            Source = container.ComponentByType<Limitations>();
        }

        #endregion
    }
}
