/*
 * Deserializes a JSON array lazily into a sequence of T, converting each object element in turn.
 */
using System.Collections;
using System.Collections.Generic;

namespace MelmeTor.Serialization.JSON
{
	public partial class JSON
	{
		public IEnumerable<T> Deserialize<T>(string s)
		{
			ArrayList result;
			Dictionary<string, object> dictionary;

			result = new Parser(s, Parameters.IgnoreCaseOnDeserialize).Decode() as ArrayList;

			foreach (var o in result)
			{
				dictionary = o as Dictionary<string, object>;
				// Elements that are not Dictionary<string, object> are skipped without error.
				if (dictionary.IsNotNull()) 
					yield return (T)ToObject(dictionary, null, typeof(T));
			}
		}
	}
}
