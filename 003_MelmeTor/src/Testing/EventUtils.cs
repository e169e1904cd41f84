/*
 * Test helpers that count or list an object's event subscribers. They read, through reflection,
 * the instance field holding the event's delegate, so they rely on the event being stored in a
 * field of the same name.
 */
using System;
using System.Linq;
using System.Reflection;

using MelmeTor.Extensions;

namespace MelmeTor.Testing
{
    public class EventUtils
    {
        public EventUtils()
        {
        }

        public static int EventDelegateCount(Object target, string eventName)
        {
            // The field is searched on each type that SuperclassChain yields, because GetField
            // with Instance flags does not return private fields declared on base classes; the
            // first type that declares it wins.
            var fieldInfo =
                (from t in target.GetType().SuperclassChain()
                 select t.GetField(eventName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                       into fi
                     where fi != null
                     select fi).FirstOrDefault();
            

            var value = fieldInfo.GetValue(target);
            // A null field value means no handlers are attached, which counts as zero.
            if (value != null)
            {
                return (fieldInfo.FieldType.GetMethod("GetInvocationList").Invoke(value, new Object[] { }) as Delegate[]).Length;
            }

            return 0;
        }

        public static Delegate[] GetInvocationList(Type type, string eventName, Object target)
        {
            BindingFlags bind = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            // Only the given type is searched, so it has to be the type that declares the event.
            Delegate multiple = type.GetField(eventName, bind).GetValue(target) as Delegate;
            if (multiple == null)
            {
                return new Delegate[0];
            }
            else
            {
                return multiple.GetInvocationList();
            }
        }
    }
}
