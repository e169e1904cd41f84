/*
 * Maps one sequence of values to another, which need not have the same length.
 */
using System.Collections.Generic;

namespace CalvaTia.Common.Interfaces
{
	public interface IValueReformater
	{
		IEnumerable<object> Reformat(IEnumerable<object> others);
	}
}
