using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace MelmeTor.Model
{
    /// <summary>
    /// Event storage that holds subscribers weakly: a subscription does not keep the
    /// subscriber alive, and handlers of collected subscribers are dropped. Static handlers and
    /// handlers on compiler-made closures (lambdas capturing variables) are held strongly, since
    /// nothing else would keep a closure alive. T is a delegate type taking (object, EventArgs).
    /// </summary>
    public class SmartWeakEvent<T> where T : class
    {
        private sealed class Entry
        {
            public WeakReference WeakTarget;
            public object StrongTarget;
            public MethodInfo Method;
            public bool IsStatic;

            public object Target
            {
                get { return StrongTarget ?? (WeakTarget == null ? null : WeakTarget.Target); }
            }

            public bool IsAlive
            {
                get { return IsStatic || Target != null; }
            }
        }

        private readonly List<Entry> entries = new List<Entry>();

        static SmartWeakEvent()
        {
            if (!typeof(T).IsSubclassOf(typeof(Delegate)))
                throw new ArgumentException("T must be a delegate type");
        }

        public void Add(T handler)
        {
            if (handler == null) return;
            foreach (var d in ((Delegate)(object)handler).GetInvocationList())
            {
                var entry = new Entry { Method = d.Method, IsStatic = d.Target == null };
                if (d.Target != null)
                {
                    if (d.Target.GetType().IsDefined(typeof(CompilerGeneratedAttribute), false))
                        entry.StrongTarget = d.Target;
                    else
                        entry.WeakTarget = new WeakReference(d.Target);
                }
                lock (entries) entries.Add(entry);
            }
        }

        public void Remove(T handler)
        {
            if (handler == null) return;
            foreach (var d in ((Delegate)(object)handler).GetInvocationList())
            {
                lock (entries)
                {
                    var index = entries.FindIndex(e => e.Method == d.Method && ReferenceEquals(e.Target, d.Target));
                    if (index >= 0) entries.RemoveAt(index);
                }
            }
        }

        /// <summary>
        /// Calls every live handler in subscription order; an exception from a handler is passed
        /// on unwrapped and stops the remaining calls.
        /// </summary>
        public void Raise(object sender, EventArgs e)
        {
            var calls = new List<KeyValuePair<object, MethodInfo>>();
            lock (entries)
            {
                entries.RemoveAll(x => !x.IsAlive);
                foreach (var entry in entries)
                {
                    var target = entry.Target;
                    if (entry.IsStatic || target != null)
                        calls.Add(new KeyValuePair<object, MethodInfo>(target, entry.Method));
                }
            }
            foreach (var call in calls)
            {
                try
                {
                    call.Value.Invoke(call.Key, new object[] { sender, e });
                }
                catch (TargetInvocationException ex) when (ex.InnerException != null)
                {
                    ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                }
            }
        }
    }
}
