/*
 * Reflection helpers that walk a type's base-type chain, give readable names for generic types and
 * look up interfaces by name. TypeAndBaseTypes and SuperclassChain pass the same BaseType step to
 * EnumerableUtils.Enumerate, so they produce the same sequence. DevelopmentName calls itself on
 * each generic argument, so nested generics are rendered in full, e.g. "Dictionary<String,
 * List<Int32>>".
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;

#endregion

namespace MelmeTor.Extensions
{
    public static partial class TypeExtensions
    {
        #region TypeAndBaseTypes

        public static IEnumerable<Type> TypeAndBaseTypes(this Type type)
        {
            return EnumerableUtils.Enumerate(type, v => v.BaseType);
        }

        #endregion

        #region DevelopmentName

        public static string DevelopmentName(this Type type)
        {
            if (type.IsGenericType)
            {
                string name = type.GetGenericTypeDefinition().Name;
                int tick = name.IndexOf('`');
                // Cuts the arity suffix, so List`1 of int becomes "List<Int32>"; a nested type
                // with no '`' in its own name keeps its name whole.
                return string.Format(@"{0}<{1}>", tick < 0 ? name : name.Substring(0, tick),
                    type.GetGenericArguments().Select(a => a.DevelopmentName()).Join(@", "));
            }
            return type.Name;
        }

        #endregion

        #region IsImplementing

        /// <summary>
        /// Lookup goes through Type.GetInterface by typeof(T).Name alone, without namespace or
        /// generic arguments; a null result means no match.
        /// </summary>
        public static bool IsImplementing<T>(this Type type)
        {
            return type.GetInterface(typeof (T).Name).IsNotNull();
        }

        #endregion

        #region SuperclassChain

        public static IEnumerable<Type> SuperclassChain(this Type type)
        {
            return EnumerableUtils.Enumerate(type, v => v.BaseType);
        }

        #endregion
    }
}
