/*
 * Event argument type that carries only a settable timestamp for the event.
 */
using System;

namespace MelmeTor.IO.IPCEvents
{
    public class EventObject : EventArgs
    {
        public EventObject()
        {
        }
        public DateTime OriginalTime { get; set; }
    }
}
