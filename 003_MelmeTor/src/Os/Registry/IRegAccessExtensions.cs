/*
 * Reads registry values selected by a key path that may hold '*' wildcards. Each wildcard is
 * resolved by listing the subkeys under the text before the first '*' and recursing once per
 * subkey. The values come from every value of the key when valueName is "*", or else from the
 * single named value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text.RegularExpressions;

namespace MelmeTor.Os.Registry
{
	/// <summary>
	/// I reg access extensions.
	/// </summary>
	public static partial class IRegAccessExtensions
	{
		/// <summary>
		/// Queries the values.
		/// </summary>
		/// <returns>The values.</returns>
		/// <param name="regAccess">Reg access.</param>
		/// <param name="baseKey">Base key.</param>
		/// <param name="pattern">Pattern.</param>
		/// <param name="valueName">Value name.</param>
		public static IEnumerable<object> QueryValues(this IRegAccess regAccess, RegistryKeyType baseKey, string pattern, string valueName)
        {
			if (pattern.Contains("*"))
			{
				var initSubKey = pattern.Split('*').First();
				foreach (var subKey in regAccess.GetSubKeys(baseKey, initSubKey))
				{
					// The lookbehind matches only a '*' directly after the escaped prefix, and
					// Replace with count 1 swaps just that one for the subkey, so each recursion
					// removes one wildcard.
					Regex regex = new Regex($@"(?<=^{Regex.Escape(initSubKey)})\*");
					var replaceString = regex.Replace(pattern, subKey, 1);
					foreach (var value in regAccess.QueryValues(baseKey, replaceString.ToString(), valueName))
					{
						yield return value;
					}
				}
			}
			else if (valueName == "*")
			{
				foreach (var value in regAccess.GetValues(baseKey, pattern).Select(x => x.Value))
				{
					yield return value;
				}
			}
			else
			{
				// A null result means the value is absent, so nothing is yielded.
				var value = regAccess.GetValue<object>(baseKey, pattern, valueName);
				if (value.IsNotNull())
				{
					yield return value;
				}
			}
		}
    }
}
