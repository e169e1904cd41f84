/*
 * Messages shown in a shared display, and the display that holds them. A MessageDisplay owns an
 * observable list, and every change to that list updates the back-pointers: removed messages get a
 * null Display and added ones get this display. After each change, Current is moved to the last
 * item. Each Message closes itself through CommandClose, which removes it from its display's list
 * and is enabled only while Display is set. AddMessage first removes messages of the same exact
 * runtime type, so adding replaces rather than stacks.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace MelmeTor.Application.Messages
{
    public class Message                : ModelBase
    {
        /// <summary>
        /// Display starts empty. Closing removes this instance from its display's list, and the
        /// display's change handler then sets Display back to null.
        /// </summary>
        public Message(Container container)
                                        : base(container)
        {            
            Display                     = new DocObj<MessageDisplay>(container);
            CommandClose                = Container.Factory.CreateCallback(Container, () => Display.Value.Messages.Remove(this), CanClose, LocalizedTextKey.CommandClose.ToLocalizedText());
            // Re-raising CanExecuteChanged whenever Display changes lets bound controls re-check
            // CanClose. The created command must be a CommandBase, or the cast yields null inside
            // this handler.
            Display.PropertyChanged +=
                (s, a) => (CommandClose as CommandBase).NotifyCanExecuteChanged(null);
        }

        public Message(Container container, object source, object view, object context)
                                        : this(container)
        {
            Source                      = source;                           
            View                        = view;                             
            Context                     = context;                         
        }

        /// <summary>
        /// Source, View and Context are opaque tags. RemoveMessageBySource and RemoveMessageByView
        /// compare them with == on object, which is reference equality.
        /// </summary>
        public object                   Source                                      { get; set; }
        public object                   View                                        { get; set; }
        public object                   Context                                     { get; set; }
        public DocObj<MessageDisplay>   Display                                     { get; private set; }

        public ICommand                 CommandClose                                { get; private set; }
        /// <summary>
        /// True only while the message belongs to a display, so the close command is disabled for a
        /// message in no display.
        /// </summary>
        private bool                    CanClose(object o)                          { return Utils.IsNotNull(Display.Value); }
    }

    public class MessageDisplay         : ModelBase
    {
        public MessageDisplay(Container container)
                                        : base(container)
        {
            Messages                    = new System.Collections.ObjectModel.ObservableCollection<Message>();
            // Runs after every list change, including each single RemoveAt. Current is cleared,
            // back-pointers are updated, and then Current is set to the last item, so it is null
            // only when the list is empty; for example, removing B from [A, B] leaves Current at
            // A.
            Messages.CollectionChanged += (s, e) =>
            {
                Current.Value = null;

                // Old items are handled before new ones, so on a replace the outgoing message
                // loses its display and the incoming one gains it.
                if (Utils.IsNotNull(e.OldItems)) { e.OldItems.ToEnumerable<Message>(false).SetDisplay(null); }
                if (Utils.IsNotNull(e.NewItems)) { e.NewItems.ToEnumerable<Message>(false).SetDisplay(this); }

                if (Messages.Any())               { Current.Value = Messages.Last(); }
            };

            // Created after the handler is attached. That works because the list is still empty; a
            // list change before this line would meet a null Current.
            Current                     = new DocObj<Message>(container);
            ShowAtBottom                = new DocObj<bool>(container, false);
        }

        /// <summary>
        /// Example: with [A:TextMessage, B:OtherMessage], adding C:TextMessage removes A (Current
        /// becomes B) and then adds C (Current becomes C). The type match is exact, so subclasses
        /// are not removed.
        /// </summary>
        public virtual void                         AddMessage(Message message)
                                                                    { RemoveMessageByType(message.GetType()); Messages.Add(message); }
        public virtual void                         RemoveMessage(Message message)
                                                                    { Messages.Remove(message); }
        
        public virtual void                         RemoveMessageByType(System.Type type)
                                                                    { RemoveMessage(m => m.GetType() == type); }
        public virtual void                         RemoveMessageBySource(object source)
                                                                    { RemoveMessage(m => m.Source == source); }
        public virtual void                         RemoveMessageByView(object view)
                                                                    { RemoveMessage(m => m.View == view); }
        /// <summary>
        /// Walks backwards so RemoveAt does not shift items not yet checked. Each removal raises
        /// its own change event.
        /// </summary>
        public virtual void                         RemoveMessage(System.Predicate<Message> predicate)
                                                                    { for (var i = Messages.Count - 1; i >= 0; i--) { if (predicate(Messages[i])) { Messages.RemoveAt(i); } } }

        public bool                                 HasMessage(System.Predicate<Message> predicate)
                                                                    { return Messages.Any(m => predicate(m)); }

        public System.Collections.ObjectModel.ObservableCollection<Message>
                                                    Messages                                { get; private set; }
        public DocObj<Message>                      Current                                 { get; private set; }
        public DocObj<bool>                         ShowAtBottom                            { get; private set; }
    }

    public static class MessageExtensions
    {
        /// <summary>
        /// Used by the change handler to keep each message's Display in step with list membership.
        /// </summary>
        public static void                          SetDisplay(this System.Collections.Generic.IEnumerable<Message> msgs, MessageDisplay display)
                                                                    { foreach(var m in msgs) { m.Display.Value = display; } }
    }
}
