using System;
using System.Reflection;

namespace MelmeTor.Debugging
{
    /// <summary>
    /// Marks a method whose run time is written to the debug log by the code that calls it
    /// (see IsDefinedOn).
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = true)]
    public class LogDurationAttribute : Attribute
    {
        public static bool IsDefinedOn(MethodInfo method)
        {
            return method != null && method.IsDefined(typeof(LogDurationAttribute), true);
        }
    }
}
