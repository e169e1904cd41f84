using System;
using System.Threading;

namespace MelmeTor.Patterns
{
    /// <summary>
    /// One shared, lazily created instance of T per process. Used both as a base class
    /// (class X : Singleton&lt;X&gt;) and on its own (Singleton&lt;X&gt;.Instance); T needs a
    /// parameterless constructor, which may be non-public.
    /// </summary>
    public class Singleton<T>
    {
        private static readonly Lazy<T> instance = new Lazy<T>(
            () => (T)Activator.CreateInstance(typeof(T), true),
            LazyThreadSafetyMode.ExecutionAndPublication);

        protected Singleton()
        {
        }

        public static T Instance
        {
            get { return instance.Value; }
        }
    }
}
