using System;
using System.Collections.Generic;

namespace MelmeTor.Extensions
{
	public static partial class TypeExtensions
	{
		/// <summary>
		/// Bases the types.
		/// </summary>
		/// <returns>The types.</returns>
		/// <param name="handle">Handle.</param>
		public static IEnumerable<Type> BaseTypes(this Type handle)
		{
			// The type itself is left out. A class chain ends with object, and an interface yields
			// nothing.
			for (Type baseType = handle.BaseType; baseType != null; baseType = baseType.BaseType)
			{
				yield return baseType;
			}
		}
		/// <summary>
		/// Bases the types until.
		/// </summary>
		/// <returns>The types until.</returns>
		/// <param name="handle">Handle.</param>
		/// <param name="until">Until.</param>
		public static IEnumerable<Type> BaseTypesUntil(this Type handle, Type until)
		{
			// Walks the same chain as BaseTypes, nearest base first.
			for (Type baseType = handle.BaseType; Utils.IsNotNull(baseType) && baseType != until; baseType = baseType.BaseType)
			{
				yield return baseType;
			}
		}
	}
}
