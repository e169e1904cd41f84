/*
 * A list of the names of T's enum values, filled on construction; Instance is one shared list per
 * T.
 */
using System.Collections.Generic;
using System.Linq;
using MelmeTor.Extensions;

namespace MelmeTor.Model
{
	public class EnumList<T> : List<string>
	{
		public static EnumList<T> Instance = new EnumList<T>();
		
		public EnumList()
		{
			AddRange(EnumExtensions.Values<T>().Select(x => x.ToString()));
		}
	}
}
