/*
 * Base event arguments carrying a cache keyed by object.
 */
using System;
using System.Collections.Generic;
using MelmeTor;
using MelmeTor.Extensions;

namespace CalvaTia.PptApi.Events
{
    public class EventBase : System.EventArgs
    {
        public EventBase()
        {
            Cache = new Dictionary<object, object>();
        }

        public T CallOnce<T>(object key, Func<object> func)
        {
            // The first call for a key runs func and stores the result; later calls return the
            // stored value. A cast to a different T throws.
            Cache[key] = (!Cache.ContainsKey(key)) ? func.Invoke() : Cache[key];
            return (T)Cache[key];
        }

        public Dictionary<object, object> Cache { get; set; }
    }
}
