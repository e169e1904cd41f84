/*
 * Guard helpers that test a condition and throw an exception of the requested type. The message is
 * built with string.Format from the message and its parameters, then passed to the exception's
 * constructor through Activator.CreateInstance.
 */
using System;
using MelmeTor.Application.Localization;

namespace MelmeTor
{
	public static class ThrowUtils
	{
		public static void ThrowIfNull<T>(this object value, string message, params object[] parameters) where T : Exception
		{
			if (value == null)
			{
				Throw<T>(message, parameters);
			}
		}

		/// <summary>
		/// ThrowIfNull with a general message.
		/// </summary>
		public static void ThrowIfNull<T>(object value) where T : Exception
		{
			ThrowIfNull<T>(value, "The value must not be null.");
		}

		public static void ThrowIfNotNull<T>(object value, string message, params object[] parameters) where T : Exception
		{
			if (value != null)
			{
				Throw<T>(message, parameters);
			}
		}

		public static void ThrowIfTrue<T>(this bool value, string message, params object[] parameters) where T : Exception
		{
			if (value)
			{
				Throw<T>(message, parameters);
			}
		}

		public static void ThrowIfFalse<T>(this bool value, string message, params object[] parameters) where T : Exception
		{
			if (!value)
			{
				Throw<T>(message, parameters);
			}
		}

		public static void ThrowIfArgNull(object value, string message, params object[] parameters)
		{
			if (value == null)
			{
				// The parameter name is left null; only the formatted message is set.
				throw new ArgumentNullException(null, string.Format(message, parameters));
			}
		}

		public static void ThrowIfWrongFileType(string file, string suffix)
		{
			if (!file.EndsWith(suffix))
				Throw<ArgumentException>("File '{0}' did not end with '{1}'.", file, suffix);
		}

		public static void ThrowIfNotOfType<T>(object value, string name)
		{
			// A null value fails the is test and is reported as NULL.
			if (!(value is T))
			{
				ThrowUtils.Throw<ArgumentException>("{0} is not of type '{1}', it is '{2}'.", name, typeof(T).Name, value == null ? "NULL" : value.GetType().Name);
			}
		}

		public static void ThrowIfNullOrEmpty<T>(string text, string message, params object[] parameters) where T : Exception
		{
			if (string.IsNullOrEmpty(text))
			{
				Throw<T>(message, parameters);
			}
		}

		public static void Throw<T>(LocalizedText message, params object[] parameters) where T : Exception
		{
			Throw<T>(message.ToString(), parameters);
		}

		public static void Throw<T>(string message, params object[] parameters) where T : Exception
		{
			// T needs a public constructor taking one string, or Activator throws
			// MissingMethodException instead. Every message goes through string.Format, so literal
			// braces must be doubled. Example: ThrowIfWrongFileType("a.txt", ".xml") throws
			// ArgumentException with the message File 'a.txt' did not end with '.xml'.
			throw (Exception) Activator.CreateInstance(typeof (T), string.Format(message, parameters));
		}
	}
}
