using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace MelmeTor.Serialization.JSON
{
    public class JSONParameters
    {
        /// <summary>
        /// Member names match property names whatever their case.
        /// </summary>
        public bool IgnoreCaseOnDeserialize { get; set; }
    }

    /// <summary>
    /// Reads JSON into objects: each member of a JSON object sets the public writable property of
    /// the same name; members without such a property are ignored.
    /// </summary>
    public partial class JSON
    {
        private static readonly JSON instance = new JSON();

        public static JSON Instance
        {
            get { return instance; }
        }

        public JSONParameters Parameters { get; private set; }

        public JSON()
        {
            Parameters = new JSONParameters();
        }

        /// <summary>
        /// The objects of a JSON array, as T; elements that are no JSON object are skipped.
        /// </summary>
        public T[] ToObjectArray<T>(string json)
        {
            return Deserialize<T>(json).ToArray();
        }

        /// <summary>
        /// Fills target, or a new instance of type when target is null, from the members of data.
        /// </summary>
        private object ToObject(Dictionary<string, object> data, object target, Type type)
        {
            object result = target ?? Activator.CreateInstance(type);
            foreach (PropertyInfo property in result.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                object value;
                if (property.CanWrite && property.GetIndexParameters().Length == 0 && data.TryGetValue(property.Name, out value))
                {
                    property.SetValue(result, ConvertValue(value, property.PropertyType), null);
                }
            }
            return result;
        }

        private object ConvertValue(object value, Type type)
        {
            if (value == null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            type = Nullable.GetUnderlyingType(type) ?? type;
            var dictionary = value as Dictionary<string, object>;
            if (dictionary != null && !type.IsAssignableFrom(value.GetType()))
            {
                return ToObject(dictionary, null, type);
            }
            var list = value as ArrayList;
            if (list != null && type != typeof(object) && !type.IsAssignableFrom(typeof(ArrayList)))
            {
                return ConvertList(list, type);
            }
            if (type.IsInstanceOfType(value))
            {
                return value;
            }
            if (type.IsEnum)
            {
                return value is string ? Enum.Parse(type, (string)value, true) : Enum.ToObject(type, value);
            }
            if (type == typeof(Guid))
            {
                return new Guid((string)value);
            }
            if (type == typeof(DateTime))
            {
                return DateTime.Parse((string)value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            }
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// An array, or a List of the element type for a generic collection type.
        /// </summary>
        private object ConvertList(ArrayList list, Type type)
        {
            Type elementType = type.IsArray ? type.GetElementType() : type.IsGenericType ? type.GetGenericArguments()[0] : typeof(object);
            Array array = Array.CreateInstance(elementType, list.Count);
            for (int i = 0; i < list.Count; i++)
            {
                array.SetValue(ConvertValue(list[i], elementType), i);
            }
            if (type.IsAssignableFrom(array.GetType()))
            {
                return array;
            }
            var result = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elementType));
            foreach (object item in array)
            {
                result.Add(item);
            }
            return result;
        }
    }
}
