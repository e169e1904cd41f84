/*
 * Keeps preferences in an in-process dictionary, and CreateLock locks on that dictionary. Set
 * accepts only types the PrimitiveSerializer supports, and ValueChanged is raised only when a
 * stored value really changes, after the lock is released. Get returns the stored value. If the
 * key is missing or holds a value of another type, Get stores the default and returns it.
 */
namespace MelmeTor.Application.Preferences
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using MelmeTor.Extensions;
	using MelmeTor.Model;
	using MelmeTor.Patterns;
	using MelmeTor.Serialization.Xml;
	using MelmeTor.Threading;

	public class PreferencesMemory : IPreferences
	{
		private SmartWeakEvent<EventHandler> valueChangedEvent = new SmartWeakEvent<EventHandler>();
		private Dictionary<string, object> values = new Dictionary<string, object>();

		public PreferencesMemory()
		{
		}

		public IEnumerable<string> Keys
		{
			get { using (CreateLock()) return values.Keys.ToArray(); }
		}

		public bool HasKey(string key)
		{
			using (CreateLock()) return values.ContainsKey(key);
		}

		public void DeleteKey(string key)
		{
			var wasChanged = false;

			using (CreateLock())
				if (values.ContainsKey(key))
				{
					wasChanged = true;
					values.Remove(key);
				}

			if (wasChanged)
				valueChangedEvent.Raise(key, null);
		}

		public void Set<T>(string key, T value)
		{
			if (!Singleton<PrimitiveSerializer>.Instance.Supports(value.GetType()))
				throw new NotSupportedException(string.Format("{0}:Can't handle {1}", GetType().Name, value.GetType().Name));

			var wasChanged = false;

			using (CreateLock())
				if (!values.ContainsKey(key) || !values[key].Equals(value))
				{
					wasChanged = true;
					values[key] = value;
				}

			if (wasChanged)
				valueChangedEvent.Raise(key, null);
		}

		public T Get<T>(string key, T defaultValue)
		{
			// When T is object the type check is skipped, which lets Add and the XML serializer
			// read any stored value with a null default.
			if (!typeof(T).Equals(typeof(object)) && !Singleton<PrimitiveSerializer>.Instance.Supports(defaultValue.GetType()))
				throw new NotSupportedException(string.Format("{0}:Can't handle {1}", GetType().Name, defaultValue.GetType().Name));

			using (CreateLock())
				if (HasKey(key))
					try
					{
						return (T) values[key];
					}
					catch (InvalidCastException)
					{
						// A stored value that can't be cast to T is dropped, and the default below
						// replaces it; for example, a stored string read as int yields the default
						// int.
						values.Remove(key);
					}

			Set(key, defaultValue);
			return defaultValue;
		}

		public T GetEnum<T>(string key, T defaultValue)
		{
			return Get(key, defaultValue.ToString()).ToEnum(defaultValue);
		}

		public void Add(IPreferences prefs)
		{
			var wasChanged = false;

			using (CreateLock())
				foreach (string key in prefs.Keys)
					if (!values.ContainsKey(key))
					{
						wasChanged = true;
						// Keys already present keep their own values; only keys absent here are
						// copied.
						values[key] = prefs.Get<object>(key, null);
					}

			if (wasChanged)
				valueChangedEvent.Raise(string.Empty, null);
		}

		public event EventHandler ValueChanged
		{
			add { valueChangedEvent.Add(value); }
			remove { valueChangedEvent.Remove(value); }
		}

		public IDisposable CreateLock()
		{
			return new Locker(values);
		}

		public bool HasLocalMachineKey(string key)
		{
			return false;
		}
	}
}
