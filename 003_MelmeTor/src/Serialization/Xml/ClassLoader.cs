using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MelmeTor.Model;
using MelmeTor.Patterns;

namespace MelmeTor.Serialization.Xml
{
    /// <summary>
    /// Registry of types by their short name (Type.Name), the name XmlSerializer gives an
    /// element: it turns an element name back into a type and creates instances of it. A name
    /// keeps the first type registered under it, so the assembly registered first wins a clash;
    /// Types still lists every registered type.
    /// </summary>
    public class ClassLoader : Singleton<ClassLoader>
    {
        private readonly object sync = new object();
        private readonly List<Type> types = new List<Type>();
        private readonly HashSet<Type> registered = new HashSet<Type>();
        private readonly Dictionary<string, Type> byName = new Dictionary<string, Type>();

        protected ClassLoader()
        {
        }

        /// <summary>
        /// A copy, in the order of registration.
        /// </summary>
        public IEnumerable<Type> Types
        {
            get { lock (sync) return types.ToArray(); }
        }

        /// <summary>
        /// Registers every type of the assembly. A type that cannot be loaded makes GetTypes throw
        /// ReflectionTypeLoadException, and nothing of the assembly is registered then.
        /// </summary>
        public void Init(Assembly assembly)
        {
            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                // Types whose fields or bases live in an assembly this runtime lacks (WPF under Mono)
                // cannot load; the others are registered.
                types = ex.Types.Where(t => t != null).ToArray();
            }
            foreach (Type type in types)
            {
                Add(type);
            }
        }

        /// <summary>
        /// Registering a type again changes nothing.
        /// </summary>
        public void Add(Type type)
        {
            lock (sync)
            {
                if (!registered.Add(type)) return;
                types.Add(type);
                if (!byName.ContainsKey(type.Name))
                {
                    byName.Add(type.Name, type);
                }
            }
        }

        /// <summary>
        /// Throws XmlSerializerException for a name that no registered type has.
        /// </summary>
        public Type TypeByString(string name)
        {
            Type type = null;
            lock (sync)
            {
                if (name != null && byName.TryGetValue(name, out type)) return type;
            }
            throw new XmlSerializerException(string.Format("No type named `{0}` is registered", name));
        }

        /// <summary>
        /// Creates the named type through its public parameterless constructor.
        /// </summary>
        public T Create<T>(string name)
        {
            return (T)Activator.CreateInstance(TypeByString(name));
        }

        /// <summary>
        /// Creates the named type through the container's factory, with the container as the only
        /// constructor argument, so the factory's resolvers and ObjectCreated event apply. Without a
        /// container (tags are read with none) the type's container constructor gets null.
        /// </summary>
        public T Create<T>(string name, Container container)
        {
            if (container == null)
            {
                var ctor = TypeByString(name).GetConstructor(new[] { typeof(Container) });
                return ctor != null ? (T)ctor.Invoke(new object[] { null }) : Create<T>(name);
            }
            return (T)container.Factory.CreateByType(TypeByString(name), container);
        }
    }
}
