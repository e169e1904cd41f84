namespace MelmeTor.Application.Preferences
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// Named values of the primitive kinds the implementations support. ValueChanged is raised
	/// with the changed key as sender (an empty string after Add). CreateLock gives a lock under
	/// which several calls act as one.
	/// </summary>
	public interface IPreferences
	{
		IEnumerable<string> Keys { get; }

		bool HasKey(string key);

		/// <summary>
		/// True when the value is set machine-wide, where the user cannot change it.
		/// </summary>
		bool HasLocalMachineKey(string key);

		void DeleteKey(string key);

		void Set<T>(string key, T value);

		T Get<T>(string key, T defaultValue);

		/// <summary>
		/// Enums are stored by member name.
		/// </summary>
		T GetEnum<T>(string key, T defaultValue);

		/// <summary>
		/// Copies the keys of prefs that this instance does not have yet.
		/// </summary>
		void Add(IPreferences prefs);

		event EventHandler ValueChanged;

		IDisposable CreateLock();
	}
}
