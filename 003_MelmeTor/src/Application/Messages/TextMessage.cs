/*
 * A Message carrying an icon, a title and a body text, each held in its own DocObj. Every
 * constructor ends in the seven-argument one, which passes source, view and context to Message and
 * wraps the three values.
 */
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace MelmeTor.Application.Messages
{
    public class TextMessage            : Message
    {
        /// <summary>
        /// The parameterless form builds its own test container and uses empty title and body
        /// texts.
        /// </summary>
        public TextMessage()            : this(Container.CreateTestContainer()) {}
        public TextMessage(Container container)
                                        : this(container, LocalizedText.Empty, LocalizedText.Empty) {}
        public TextMessage(Container container, LocalizedText title, LocalizedText message)
                                        : this(container, null, title, message, null, null, null) {}
        /// <summary>
        /// After the supplied command runs, the message closes itself through CommandClose. The
        /// command must not be null, because the handler is attached to it directly. Source, view
        /// and context stay null.
        /// </summary>
        public TextMessage(Container container, object icon, LocalizedText title, LocalizedText message, CommandBase command)
                                        : this(container, icon, title, message, null, null, command) { command.AfterCommandExecuted += (s, e) => CommandClose.Execute(null); }
        public TextMessage(Container container, object icon, LocalizedText title, LocalizedText message, object source, object view)
                                        : this(container, icon, title, message, source, view, null) {}
        /// <summary>
        /// Icon, Title and Message are created here after the base constructor, so they are not yet
        /// set while Message's constructor runs.
        /// </summary>
        public TextMessage(Container container, object icon, LocalizedText title, LocalizedText message, object source, object view, object context)
                                        : base(container, source, view, context)
        {
            Icon                        = new DocObj<object>(container, icon);
            Title                       = new DocObj<LocalizedText>(container, title);
            Message                     = new DocObj<LocalizedText>(container, message);
        }

        public DocObj<object>               Icon                                    { get; private set; }
        public DocObj<LocalizedText>        Title                                   { get; private set; }
        public DocObj<LocalizedText>        Message                                 { get; private set; }
    }
}
