/*
 * Marker attribute. HasAttribute reports whether any public method of the object's runtime type,
 * including inherited ones, carries it.
 */
using System;
using System.Linq;

namespace MelmeTor.Threading
{
    public class RunInUiThread : Attribute
    {
        public RunInUiThread()
        {
        }

        public static bool HasAttribute(object item)
        {
            return item.GetType().GetMethods().Any(method => method.GetCustomAttributes(true).Where(attr => attr is RunInUiThread).Any());
        }
    }
}
