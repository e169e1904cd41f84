using System;

namespace MelmeTor.Patterns
{
    /// <summary>
    /// One shared, lazily created instance of T per process. Used both as a base class
    /// (class X : Singleton&lt;X&gt;) and on its own (Singleton&lt;X&gt;.Instance); T needs a
    /// parameterless constructor, which may be non-public.
    /// </summary>
    public class Singleton<T>
    {
        private static readonly object sync = new object();
        private static T instance;

        protected Singleton()
        {
        }

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (sync)
                    {
                        if (instance == null)
                        {
                            // Creating T may ask for Instance again on this thread (a static
                            // initializer of T that needs it): the lock lets that through, and the
                            // instance finished first is the one kept.
                            T created = (T)Activator.CreateInstance(typeof(T), true);
                            if (instance == null)
                            {
                                instance = created;
                            }
                        }
                    }
                }
                return instance;
            }
        }
    }
}
