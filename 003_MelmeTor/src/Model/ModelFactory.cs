/*
 * Creates objects by type. A resolver registered for the exact type wins; otherwise an interface
 * is mapped to a loaded type, Activator builds the instance, and ObjectCreated is raised, which
 * resolver results never do. The auto-parameter methods fill constructor arguments recursively and
 * turn generic enumerable types into arrays of every matching loaded type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelmeTor.Extensions;
using MelmeTor.Patterns;
using MelmeTor.Serialization.Xml;

namespace MelmeTor.Model
{
	public partial class ObjectCreatedEventArgs : EventArgs
	{
		public Object Object
		{
			get
			{
				return _object;
			}
			set
			{
				_object = value;
			}
		}

		object _object;

		public ObjectCreatedEventArgs(object obj)
		{
			Object = obj;
		}
	}

	public class Factory
	{
		public Dictionary<Type, Func<object[], object>> Resolvers
		{
			get
			{
				return _resolvers;
			}
			set
			{
				_resolvers = value;
			}
		}

		Dictionary<Type, Func<object[], object>> _resolvers;

		public Factory()
		{
			Resolvers = new Dictionary<Type, Func<Object[], Object>>();
		}

		public T Create<T>(params object[] parameters) where T : class
		{
			return (T)CreateByType(typeof(T), parameters);
		}

		public object CreateByType(Type t, params object[] parameters)
		{
			// Lookup is by exact type, so a resolver registered for an interface is used before
			// any interface mapping.
			if (Resolvers.ContainsKey(t))
				return Resolvers[t](parameters);
			
			// If no loaded type matches, t becomes null and CreateInstance throws.
			if (t.IsInterface)
				t = ResolveInterfaceType(t);

			object obj = Activator.CreateInstance(t, parameters);

			if (ObjectCreated.IsNotNull())
				ObjectCreated(this, new ObjectCreatedEventArgs(obj));

			return obj;
		}

		public object CreateByTypeAutoParameters(Type type)
		{
			// A string or a non-generic collection has no generic argument and gets null.
			if (type.IsImplementing<System.Collections.IEnumerable>())
				return type.GetGenericArguments().Select(ResolveInterfaceAllTypes).Select(CreateByTypeArrayAutoParameters).FirstOrDefault();
			
			if (type.IsInterface)
				return CreateByTypeAutoParameters(ResolveInterfaceType(type));
			
			// Takes the first constructor that reflection returns and builds each parameter the
			// same way, so the recursion ends at constructors without parameters.
			object[] args = type.GetConstructors().First().GetParameters().Select(x => CreateByTypeAutoParameters(x.ParameterType)).ToArray();
			return CreateByType(type, args);
		}

		public object CreateByTypeArrayAutoParameters(IEnumerable<Type> types)
		{
			// The array element type is the one interface common to all the types; Single throws
			// if they share none or several.
			Type itemBaseType = types.Select(x => x.GetInterfaces()).Intersection().Single();
			object[] args = types.Select(x => CreateByTypeAutoParameters(x)).ToArray();

			Array resultArray = Array.CreateInstance(itemBaseType, args.Length);

			foreach (int x in Enumerable.Range(0, args.Length))
				resultArray.SetValue(args[x], x);

			return resultArray;
		}

		public Type ResolveInterfaceType(Type type)
		{
			// Matches types whose BaseType is the given type, or concrete types that implement the
			// given interface (an interface is never a BaseType); null if none is found.
			return Singleton<ClassLoader>.Instance.Types.FirstOrDefault(x => x.BaseType == type || (!x.IsAbstract && x.GetInterfaces().Contains(type)));
		}

		public IEnumerable<Type> ResolveInterfaceAllTypes(Type type)
		{
			// Matched as in ResolveInterfaceType, so an interface finds the concrete types implementing it.
			return Singleton<ClassLoader>.Instance.Types.Where(x => x.BaseType == type || (!x.IsAbstract && x.GetInterfaces().Contains(type))).ToArray();
		}

		public void Add<T>(T item)
		{
			// Registers a fixed instance: each later Create of exactly T returns this same object,
			// ignoring parameters, and replaces any earlier entry.
			Resolvers[typeof(T)] = o => item;
		}

		public void Clear()
		{
			Resolvers.Clear();
			// Clearing also removes every ObjectCreated handler.
			ObjectCreated = null;
		}

		public event EventHandler<ObjectCreatedEventArgs> ObjectCreated;
	}
}
