/*
 * Converts objects to XElement trees and back, and single values to strings and back. ToXml names
 * the root after the runtime type. It writes either one text node for primitive-like and
 * inline-parsable types, or the attributed properties through AppendToXml, where each
 * SerializeBase attribute writes its own part. FromXml resolves the root name back to a type with
 * ClassLoader and builds an instance, giving it a Container when it derives from Model.Base. It
 * fills the instance through a custom AssignFromXml or the attribute-driven one. FromString and
 * ToString are the value level the attributes use, and Validate runs after every object or value
 * is read.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Patterns;

namespace MelmeTor.Serialization.Xml
{

    public static class XmlSerializer
    {

        #region Object to Xml

        /// <summary>
        /// The root element is named after the runtime type name, and FromXml resolves that name
        /// back to a type. Renaming a class breaks existing XML.
        /// </summary>
        /// <summary>
        /// As ToXml with a container, using the target's own container when it has one.
        /// </summary>
        public static XElement ToXml(this Object target)
        {
            // Objects that do not derive from Model.Base are serialized with a null container.
            var model = target as MelmeTor.Model.Base;
            return ToXml(target, model == null ? null : model.Container);
        }

        public static XElement ToXml(this Object target, Container container)
        {
            Type t = target.GetType();
            // Generic types are refused because the root element carries only t.Name, which cannot
            // name the type arguments.
            if (t.IsGenericType)
            {
                throw new NotSupportedException("Generic types are not supported");
            }

            var result = new XElement(t.Name);

            if (Singleton<PrimitiveSerializer>.Instance.Supports(t))
            {
                result.Add(new XText(Singleton<PrimitiveSerializer>.Instance.Write(t, target)));
            }
            else if (SerializeInline(t))
            {
                result.Add(new XText(target.ToString()));
            }
            else
            {
                target.AppendToXml(container, result);
            }

            return result;
        }

        #endregion

        #region Xml to Object

        private static readonly CultureInfo serializationCultureInfo = new CultureInfo(1033, false);

        public static T FromXml<T>(Container container, string text)
        {
            return FromXml<T>(container, XElement.Parse(text));
        }

        public static T FromXml<T>(Container container, XElement element)
        {
            T target = default(T);

            // The element's local name is the only type information used; its namespace is
            // ignored.
            Type t = Singleton<ClassLoader>.Instance.TypeByString(element.Name.LocalName);
            if (t.IsGenericType)
            {
                throw new NotSupportedException("Generic types are not supported");
            }

            if (SerializeInline(t))
            {
                target = (T)FromString(element.Value, container, t);
            }
            else
            {
                var type = Singleton<ClassLoader>.Instance.TypeByString(element.Name.LocalName);

                // Model.Base subclasses are constructed with the container; other types are
                // constructed without one.
                if (typeof(Model.Base).IsAssignableFrom(type))
                {
                    target = Singleton<ClassLoader>.Instance.Create<T>(element.Name.LocalName, container);
                }
                else
                {
                    target = Singleton<ClassLoader>.Instance.Create<T>(element.Name.LocalName);
                }

                // Unless the type carries ForceXmlSerializerAttribute, a public method named
                // AssignFromXml on the type itself takes precedence and receives only the element.
                // The extension AssignFromXml in this class is static, so GetMethod on the target
                // type does not find it.
                if (!ForceXmlSerializerAttribute.Has[target.GetType()])
                {
                    MethodInfo mi = target.GetType().GetMethod("AssignFromXml");
                    if (mi != null)
                    {
                        mi.Invoke(target, new object[] { element });
                    }
                    else
                    {
                        target.AssignFromXml(container, element);
                    }
                }
                else
                {
                    target.AssignFromXml(container, element);
                }
            }

            Validate(target);

            return target;
        }

        public static T FromXmlAttribute<T>(XElement element, string attr)
        {
            // The attribute value is taken as a type name and a new instance of that type is
            // created; nothing is read into the instance.
            T target = Singleton<ClassLoader>.Instance.Create<T>(element.AttributeString(attr));
            Validate(target);
            return target;
        }

        #endregion

        #region String to Variable and reverse

        /// <summary>
        /// Object already has an instance ToString, so a call written value.ToString() binds to
        /// that. This extension is reached only as XmlSerializer.ToString(value), which is how the
        /// attributes call it.
        /// </summary>
        public static string ToString(this object value)
        {
            string s = null;
            if (Singleton<PrimitiveSerializer>.Instance.Supports(value.GetType()))
            {
                s = Singleton<PrimitiveSerializer>.Instance.Write(value.GetType(), value);
            }
            else if (XmlSerializer.SerializeInline(value.GetType()))
            {
                s = value.ToString();
            }
            else
            {
                // Complex values are written as their short type name, which FromString turns back
                // into a fresh instance through XmlUtils.Create.
                s = value.GetType().Name;
            }

            return s;
        }

        public static object FromString(this string value, Container container, Type type)
        {
            MethodInfo mi = null;
            object o = null;

            // The checks follow SerializeInline in order: PrimitiveSerializer, a one-argument
            // parse method, a parse method taking the container and the string, enums, and finally
            // a type name.
            if (Singleton<PrimitiveSerializer>.Instance.Supports(type))
            {
                o = Singleton<PrimitiveSerializer>.Instance.Read(type, value);
            }
            else if ((mi = ReflectionHelpers.ParseMethod[type]) != null) // A method to do the serializing ...
            {
                try
                {
                    // Any failure of the parse method, including on null input, is rethrown as an
                    // ArgumentException naming the value and the type; the original exception is
                    // not attached.
                    o = mi.Invoke(null, new object[] { value });
                }
                catch
                {
                    throw new ArgumentException(string.Format("Unable to parse `{0}` into `{1}`", value, type.Name));
                }
            }
            else if ((mi = ReflectionHelpers.ParseMethodBase[type]) != null) // A method to do the serializing ...
            {                
                try
                {
                    o = mi.Invoke(null, new object[] { container, value });
                }
                catch
                {
                    throw new ArgumentException(string.Format("Unable to parse `{0}` into `{1}`", value, type.Name));
                }
            }
            else if (type.IsEnum)
            {
                try
                {
                    // Enum.Parse matches names case-sensitively and also accepts numeric strings
                    // and comma-separated flag names.
                    o = Enum.Parse(type, value);
                }
                catch
                {
                    throw new ArgumentException(string.Format("Unable to parse enum `{0}` into `{1}` with values [{2}]", value, type.Name, type.Values().Join(", ")));
                }
            }
            else
            {
                o = XmlUtils.Create<object>(container, value);
            }

            Validate(o);

            return o;
        }

        #endregion

        #region Utility methods

        public static bool SerializeInline(Type t)
        {
            // NOTE int, string, double, ... etc are not necessarily PRIMITIVES

            return Singleton<PrimitiveSerializer>.Instance.Supports(t) || t.IsPrimitive || t.IsEnum || ReflectionHelpers.ParseMethod[t] != null || ReflectionHelpers.ParseMethodBase[t] != null;
        }

        public static bool HasSerializeableProperties(Type t)
        {
            return ReflectionHelpers.SerializeProperties[t].Any();
        }

        public static void AppendToXml(this Object target, Container container, XElement result)
        {
            foreach (var sp in ReflectionHelpers.SerializeProperties[target.GetType()])
            {
                // MustWriteNow lets each attribute decide per object whether its property is
                // written. Properties are visited in the order SerializeProperties returns them.
                if (sp.Serialize.MustWriteNow(target))
                {
                    sp.Serialize.Append(container, result, sp, target);
                }
            }
        }

        public static void AssignFromXml(this Object target, Container container, XElement element)
        {
            foreach (var sp in ReflectionHelpers.SerializeProperties[target.GetType()])
            {
                // Properties whose attribute declines here keep the values they were constructed
                // with.
                if (sp.Serialize.MustReadNow(target))
                {
                    sp.Serialize.Assign(container, element, sp, target);
                }
            }
        }

        public static void Validate(Object target)
        {
            ValidateAttribute attr = ValidateAttribute.Get[target.GetType()];
            // Types without a ValidateAttribute always pass; an invalid object raises a plain
            // System.Exception carrying ErrorMessage.
            if (Utils.IsNotNull(attr) && !attr.IsValid(target))
            {
                throw new System.Exception(attr.ErrorMessage(target));
            }
        }

        #endregion
    }

}
