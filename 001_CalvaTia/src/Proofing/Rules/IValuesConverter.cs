/*
 * Converts a sequence of values into another sequence, given a context.
 */
using System.Collections.Generic;

namespace CalvaTia.Proofing.Rules
{
	public interface IValuesConverter
	{
		IEnumerable<object> Convert(IEnumerable<object> values, object context);
	}
}
