using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace MelmeTor
{
    /// <summary>
    /// Null-safe comparisons, hashing, casts and small helpers, called as Utils.X(value) or,
    /// with using static, as X(value). ObjectExtensions offers the same tests as extension
    /// methods (value.IsNotNull()).
    /// </summary>
    public static partial class Utils
    {
        #region Null tests

        public static bool IsNull(object value)
        {
            return value == null;
        }

        public static bool IsNotNull(object value)
        {
            return value != null;
        }

        /// <summary>
        /// Applies func to value unless it is null; a null value gives defaultValue.
        /// </summary>
        public static TResult IfNotNull<T, TResult>(T value, Func<T, TResult> func, TResult defaultValue = default(TResult))
        {
            return value == null ? defaultValue : func(value);
        }

        #endregion

        #region Equality and hashing

        /// <summary>
        /// Null-safe equality by Equals. Two collections whose type has no Equals of its own
        /// (lists, arrays, ...) are equal when they hold equal items in the same order, matching
        /// SafeCollectionHashCode.
        /// </summary>
        public static bool AreEqual(object a, object b)
        {
            if (ReferenceEquals(a, b)) return true;
            if (a == null || b == null) return false;
            if (a is IEnumerable && b is IEnumerable && !HasOwnEquals(a.GetType()) && !HasOwnEquals(b.GetType()))
            {
                var ea = ((IEnumerable)a).Cast<object>();
                var eb = ((IEnumerable)b).Cast<object>();
                return ea.Count() == eb.Count() && ea.Zip(eb, (x, y) => AreEqual(x, y)).All(x => x);
            }
            return a.Equals(b);
        }

        /// <summary>
        /// Null-safe: two sequences are equal when they hold equal items in the same order.
        /// </summary>
        public static bool AreEqual<T>(IEnumerable<T> a, IEnumerable<T> b)
        {
            if (ReferenceEquals(a, b)) return true;
            if (a == null || b == null) return false;
            return a.SequenceEqual(b);
        }

        private static bool HasOwnEquals(Type type)
        {
            var equals = type.GetMethod("Equals", new[] { typeof(object) });
            return equals != null && equals.DeclaringType != typeof(object);
        }

        /// <summary>
        /// Plain value equality (Equals), with no look into collections; boxed values compare by
        /// value.
        /// </summary>
        public static bool AreSame(object a, object b)
        {
            return Equals(a, b);
        }

        /// <summary>
        /// True when both are null or both have the same runtime type.
        /// </summary>
        public static bool AreEqualType(object a, object b)
        {
            if (a == null || b == null) return a == null && b == null;
            return a.GetType() == b.GetType();
        }

        public static int SafeGetHashCode(object value)
        {
            return value == null ? 0 : value.GetHashCode();
        }

        /// <summary>
        /// Combines the items' hashes in order; a null collection gives 0.
        /// </summary>
        public static int SafeCollectionHashCode(IEnumerable items)
        {
            if (items == null) return 0;
            unchecked
            {
                int hash = 17;
                foreach (var item in items)
                {
                    hash = hash * 31 + SafeGetHashCode(item);
                }
                return hash;
            }
        }

        #endregion

        #region Casts and types

        public static bool IsA<T>(object value)
        {
            return value is T;
        }

        /// <summary>
        /// True for an object that can still be cast, that is any non-null one.
        /// </summary>
        public static bool IsCastable(object value)
        {
            return value != null && !(value is DBNull);
        }

        /// <summary>
        /// Casts, converting IConvertible values (an enum or a number to bool, ...) where a plain
        /// cast cannot.
        /// </summary>
        public static T ToCast<T>(object value)
        {
            if (value is T) return (T)value;
            var target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(target) && !target.IsEnum)
            {
                return (T)Convert.ChangeType(value, target, System.Globalization.CultureInfo.InvariantCulture);
            }
            return (T)value;
        }

        public static dynamic ToDynamic(object value)
        {
            return value;
        }

        #endregion

        #region Reflection

        public static object GetProperty(object target, string propertyName)
        {
            return FindProperty(target, propertyName).GetValue(target, null);
        }

        public static void SetProperty<T>(T target, string propertyName, object value)
        {
            FindProperty(target, propertyName).SetValue(target, value, null);
        }

        private static PropertyInfo FindProperty(object target, string propertyName)
        {
            if (target == null) throw new ArgumentNullException("target");
            var property = target.GetType().GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (property == null)
                throw new ArgumentException(string.Format("{0} has no property {1}", target.GetType().Name, propertyName), "propertyName");
            return property;
        }

        /// <summary>
        /// "Type.Method" of the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string CurrentMethod()
        {
            var method = new StackFrame(1, false).GetMethod();
            if (method == null) return string.Empty;
            return method.DeclaringType == null ? method.Name : method.DeclaringType.Name + "." + method.Name;
        }

        #endregion

        #region Collections

        /// <summary>
        /// Position of item in items by AreEqual, -1 when absent.
        /// </summary>
        public static int IndexOf<T>(T item, IEnumerable<T> items)
        {
            int index = 0;
            foreach (var current in items)
            {
                if (AreEqual(current, item)) return index;
                index++;
            }
            return -1;
        }

        public static string EnumerableToString<T>(IEnumerable<T> items, string separator)
        {
            return string.Join(separator, items.Select(a => a == null ? string.Empty : a.ToString()));
        }

        #endregion

        #region Environment

        /// <summary>
        /// Collects, runs the finalizers, then collects what they released.
        /// </summary>
        public static void TwoPassGC()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        public static bool IsDebug()
        {
#if DEBUG
            return true;
#else
            return false;
#endif
        }

        public static bool Is64Bit()
        {
            return Environment.Is64BitOperatingSystem;
        }

        #endregion
    }
}
