namespace MelmeTor.Application.Preferences
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using MelmeTor.Application.Deployment;
	using MelmeTor.Model;
	using MelmeTor.Os.Registry;

	/// <summary>
	/// The application's preferences as a container component: every IPreferences call goes to
	/// the store given at construction (registry, file or memory), so components look the
	/// preferences up by type and never by store.
	/// </summary>
	public class AppPreferences : Component, IPreferences
	{
		/// <summary>
		/// Keys that components react to by name, hence const (they are used as switch labels).
		/// </summary>
		public const string KEYWORD_EMAIL_REGISTRATION = "email";
		public const string KEYWORD_CONFIGURATION = "Configuration";

		public static readonly string Email = KEYWORD_EMAIL_REGISTRATION;
		public static readonly string EMAIL_EMAIL = KEYWORD_EMAIL_REGISTRATION;
		public static readonly string EMAIL_NEWSLETTER = "subscribe";
		public static readonly string GENERAL_DEBUGMODE_ENABLED = "GeneralDebugModeEnabled";
		/// <summary>
		/// The keys last set from the online preferences, so that keys dropped online are deleted.
		/// </summary>
		public static readonly string ONLINE_KEYS = "OnlineKeys";

		public AppPreferences(Container container, IPreferences preferences)
			: base(container)
		{
			ThrowUtils.ThrowIfArgNull(preferences, "preferences");
			Preferences = preferences;
		}

		public IPreferences Preferences { get; private set; }

		#region IPreferences members

		public IEnumerable<string> Keys { get { return Preferences.Keys; } }

		public bool HasKey(string key) { return Preferences.HasKey(key); }

		public bool HasLocalMachineKey(string key) { return Preferences.HasLocalMachineKey(key); }

		public void DeleteKey(string key) { Preferences.DeleteKey(key); }

		public void Set<T>(string key, T value) { Preferences.Set(key, value); }

		public T Get<T>(string key, T defaultValue) { return Preferences.Get(key, defaultValue); }

		public T GetEnum<T>(string key, T defaultValue) { return Preferences.GetEnum(key, defaultValue); }

		public void Add(IPreferences prefs) { Preferences.Add(prefs); }

		public event EventHandler ValueChanged
		{
			add { Preferences.ValueChanged += value; }
			remove { Preferences.ValueChanged -= value; }
		}

		public IDisposable CreateLock() { return Preferences.CreateLock(); }

		#endregion

		/// <summary>
		/// A value set machine-wide wins over the user's and cannot be changed by the user.
		/// </summary>
		public bool IsReadonly(string key)
		{
			return HasLocalMachineKey(key);
		}

		/// <summary>
		/// Unlike Get, a missing key gives the default without storing it.
		/// </summary>
		public T GetOrElse<T>(string key, T defaultValue)
		{
			using (CreateLock())
				return HasKey(key) ? Get(key, defaultValue) : defaultValue;
		}

		public string[] GetOnlineKeys()
		{
			return GetOrElse(ONLINE_KEYS, new string[0]);
		}

		public void SetOnlineKeys(string[] keys)
		{
			Set(ONLINE_KEYS, keys);
		}

		#region Stores

		/// <summary>
		/// Software\Publisher\Product of AppInfo.Product, read from both hives (machine-wide values
		/// win) and written for the current user. AppInfo.Init must have run.
		/// </summary>
		public static IPreferences CreatePreferencesRegistry()
		{
			return new PreferencesRegistry(new RegAccess(), RegistryPath(AppInfo.Product), PreferencesRegistry.REG_ROOTS_ALL);
		}

		public static string RegistryPath(Product product)
		{
			ThrowUtils.ThrowIfArgNull(product, "product");
			return string.Format(@"Software\{0}\{1}", product.PublisherName, product.ProductName);
		}

		/// <summary>
		/// Only the Preferences.xml shipped next to the assembly; failures are logged.
		/// </summary>
		public static IPreferences CreatePreferencesBuiltIn()
		{
			var preferences = new PreferencesMemory();
			Execute.Call(() => new PreferencesFile(preferences, null).LoadBuiltInPreferences(), Execute.Mode.NeverFailLogExceptions);
			return preferences;
		}

		/// <summary>
		/// The shipped Preferences.xml and then the given file, in memory. With saveOnSet every
		/// change writes the file back.
		/// </summary>
		public static IPreferences CreatePreferencesFile(FileInfo file, bool saveOnSet, out PreferencesFile preferencesFile)
		{
			var preferences = new PreferencesMemory();
			preferencesFile = new PreferencesFile(preferences, file);
			preferencesFile.Load();
			preferencesFile.SaveOnSet = saveOnSet;
			return preferences;
		}

		#endregion
	}
}
