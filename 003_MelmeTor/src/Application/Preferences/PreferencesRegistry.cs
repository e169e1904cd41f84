/*
 * Maps preferences onto named values under one registry path. Values are read from the roots given
 * at construction but written only to HKEY_CURRENT_USER. The writers table lists the accepted
 * value types and how each is stored, for example bool as int through BooleanToIntConverter and
 * double as string. Get searches the roots so that the first one in Roots wins, then converts back
 * through the writer entry for T. Set compares against Get before writing, and ValueChanged is
 * raised only on a change. One private lock object serializes every operation.
 */
namespace MelmeTor.Application.Preferences
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using MelmeTor.Application.Localization;
	using MelmeTor.Extensions;
	using MelmeTor.Math;
	using MelmeTor.Model;
	using MelmeTor.Os.Registry;
	using MelmeTor.Patterns;
	using MelmeTor.Threading;
	using MelmeTor.UI.Converter;

	public partial class PreferencesRegistry : IPreferences
	{
		private IRegAccess regAccess;
		private string path;
		/// <summary>
		/// The order matters: in Get, earlier roots override later ones, while HasKey is true if
		/// any root has the value.
		/// </summary>
		private IEnumerable<RegRoot> roots;

		private SmartWeakEvent<EventHandler> valueChangedEvent = new SmartWeakEvent<EventHandler>();

		/// <summary>
		/// Ready-made root lists for the constructor; with REG_ROOTS_ALL, a local-machine value
		/// overrides the same key under current user.
		/// </summary>
		public static IEnumerable<RegRoot> REG_ROOTS_ALL = new RegRoot[] { RegRoot.HKEY_LOCAL_MACHINE, RegRoot.HKEY_CURRENT_USER };
		public static IEnumerable<RegRoot> REG_ROOTS_LOCAL_MACHINE = new RegRoot[] { RegRoot.HKEY_LOCAL_MACHINE };
		public static IEnumerable<RegRoot> REG_ROOTS_USER = new RegRoot[] { RegRoot.HKEY_CURRENT_USER };

		private object locker = new object();

		public PreferencesRegistry(IRegAccess regAccess, string path, IEnumerable<RegRoot> roots)
		{
			RegAccess = regAccess;
			Path = path;
			Roots = roots;
		}

		private sealed partial class Type2Type
		{
			private Type fromType;
			private Type toType;
			private IValueConverter converter;

			public Type2Type(Type sourceType, Type targetType)
			{
				FromType = sourceType;
				ToType = targetType;
			}

			public Type2Type(Type sourceType, Type targetType, IValueConverter valueConverter)
			{
				FromType = sourceType;
				ToType = targetType;
				Converter = valueConverter;
			}

			public Type FromType
			{
				get { return fromType; }
				private set { fromType = value; }
			}

			public Type ToType
			{
				get { return toType; }
				private set { toType = value; }
			}

			public IValueConverter Converter
			{
				get { return converter; }
				private set { converter = value; }
			}
		}

		/// <summary>
		/// Keyed by source type; a runtime type missing here makes Set throw NotSupportedException,
		/// and so does Get unless T is object.
		/// </summary>
		private static Dictionary<Type, Type2Type> writers = new[]
		                                                     	{
		                                                     		new Type2Type(typeof(string), typeof(string)),
		                                                     		new Type2Type(typeof(string[]), typeof(string[])),

		                                                     		new Type2Type(typeof(LocalizedText), typeof(string)),
		                                                     		new Type2Type(typeof(UnlocalizedText), typeof(string)),

		                                                     		new Type2Type(typeof(int), typeof(int)),

		                                                     		new Type2Type(typeof(bool), typeof(int), Singleton<BooleanToIntConverter>.Instance),

		                                                     		new Type2Type(typeof(DateTime), typeof(string)),

		                                                     		new Type2Type(typeof(float), typeof(string)),
		                                                     		new Type2Type(typeof(double), typeof(string)),

		                                                     		new Type2Type(typeof(RectF), typeof(string)),
		                                                     	}.ToDictionary(a => a.FromType);

		#region IPreferences members

		public IEnumerable<string> Keys
		{
			// Names come from both hives whatever Roots holds, and Distinct merges a key that
			// exists in both.
			get { using (CreateLock()) return RegAccess.GetValueNames(RegRoot.HKEY_LOCAL_MACHINE, Path).Concat(RegAccess.GetValueNames(RegRoot.HKEY_CURRENT_USER, Path)).Distinct(); }
		}

		public bool HasLocalMachineKey(string key)
		{
			using (CreateLock())
				return RegAccess.GetValue<object>(RegRoot.HKEY_LOCAL_MACHINE, Path, key, null).IsNotNull();
		}


		public bool HasKey(string key)
		{
			using (CreateLock())
				return Roots.Any(a => RegAccess.GetValue<object>(a, Path, key, null).IsNotNull());
		}

		/// <summary>
		/// Only the current-user value is removed; a local-machine value with the same key stays,
		/// so HasKey may still return true afterwards.
		/// </summary>
		public void DeleteKey(string key)
		{
			var wasChanged = false;

			using (CreateLock())
				if (RegAccess.GetValueNames(RegRoot.HKEY_CURRENT_USER, Path).Contains(key))
				{
					wasChanged = true;
					RegAccess.DeleteValue(RegRoot.HKEY_CURRENT_USER, Path, key);
				}

			if (wasChanged)
				valueChangedEvent.Raise(key, null);
		}

		public void Set<T>(string key, T value)
		{
			Type valueType = value.GetType();

			if (!writers.ContainsKey(valueType))
				throw new NotSupportedException(string.Format("{0}:Can't handle {1}", GetType().Name, valueType.Name));

			var wasChanged = false;

			using (CreateLock())
				if (!HasKey(key) || !value.AreEqual(Get(key, value)))
				{
					wasChanged = true;
					RegAccess.SetValue(RegRoot.HKEY_CURRENT_USER, Path, key, writers[valueType].ToRegistry(value));
				}

			if (wasChanged)
				valueChangedEvent.Raise(key, null);
		}

		public T Get<T>(string key, T defaultValue)
		{
			T value = defaultValue;

			if (!typeof(T).Equals(typeof(object)) && !writers.ContainsKey(defaultValue.GetType()))
				throw new NotSupportedException(string.Format("{0}:Can't handle {1}", GetType().Name, typeof(T).Name));

			using (CreateLock())
			{
				object val = null;

				// Example: with Roots {LOCAL_MACHINE, CURRENT_USER}, the loop visits CURRENT_USER
				// first and LOCAL_MACHINE last, so a value found under LOCAL_MACHINE overwrites
				// val and wins.
				foreach (RegRoot rootKey in Roots.Reverse())
					if (RegAccess.GetValue<object>(rootKey, Path, key, null).IsNotNull())
					{
						val = RegAccess.GetValue<object>(rootKey, Path, key, defaultValue);

						// When T is object there is no writer entry, so the raw registry value is
						// returned unconverted.
						if (writers.ContainsKey(typeof(T)))
							val = writers[typeof(T)].FromRegistry(val);
					}

				// If no root has the key, val stays null and the default is returned without being
				// written back.
				if (val != null)
					value = (T) val;
			}

			return value;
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
					if (!HasKey(key))
					{
						wasChanged = true;
						object value = prefs.Get<object>(key, null);
						Type type = value.GetType();

						RegAccess.SetValue(RegRoot.HKEY_CURRENT_USER, Path, key, writers[type].ToRegistry(value));
					}

			// The empty key is used because several keys may have changed at once.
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
			return new Locker(locker);
		}

		public IRegAccess RegAccess
		{
			get { return regAccess; }
			set { regAccess = value; }
		}

		public string Path
		{
			get { return path; }
			set { path = value; }
		}

		public IEnumerable<RegRoot> Roots
		{
			get { return roots; }
			set { roots = value; }
		}

		#endregion
	}
}
