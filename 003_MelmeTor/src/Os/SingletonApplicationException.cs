/*
 * Declares a serializable exception whose only constructor takes a message.
 */
using System;


namespace MelmeTor.Os
{
	[global::System.Serializable]
	public class SingletonApplicationException : Exception
	{
		public SingletonApplicationException(string message) : base(message) { }
	}
}
