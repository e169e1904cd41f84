/*
 * A base model keeps a callback and has a PptApi injected by the container. The derived notifier
 * subscribes to PptApi's WindowSelectionChange event and passes each event's args to that
 * callback. Subscription relies on injection having already run in the base constructor.
 */
namespace CalvaTia.PptApi.Models
{
    using System;
    using CalvaTia.PptApi.Events;
    using MelmeTor.Model;
    using MelmeTor.Model.Commands;

    public abstract class EventNotifierPptApiBase : ModelBase, IEventNotifier
    {
        private Action<EventArgs> _notifyAction;

        private PptApi _pptApi;

        public EventNotifierPptApiBase(Container container, Action<EventArgs> notifyAction) : base(container)
        {
            this.NotifyAction = notifyAction;
            // Filling the [Inject] PptApi property here means it is set before any derived
            // constructor body runs and subscribes to it.
            this.Container.ResolveDependencies(this);
        }

        public Action<EventArgs> NotifyAction { get { return this._notifyAction; } set { this._notifyAction = value; } }

        [Inject]
        public PptApi PptApi { get { return this._pptApi; } set { this._pptApi = value; } }
    }

    public class EventNotifierWindowsSelection : EventNotifierPptApiBase
    {
        public EventNotifierWindowsSelection(Container container, Action<EventArgs> notifyAction) : base(container, notifyAction)
        {
            PptApi.WindowSelectionChange += this.PptApi_WindowSelectionChange;
        }

        private void PptApi_WindowSelectionChange(object sender, EventWindowSelectionChange e)
        {
            // The event args are forwarded unchanged as the EventArgs the callback expects.
            this.NotifyAction(e);
        }
    }
}
