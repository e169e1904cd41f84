/*
 * Maps one property to the text content of the element being serialized itself, not to a child
 * element. Append replaces the element's content with the value as a string, but skips
 * primitive-like properties equal to Default. Assign reads the element's whole text, converts it
 * with ParseMethod or XmlSerializer.FromString, and writes it through the target resolved by
 * SerializeProperty.
 */
using System;
using System.Xml.Linq;
using MelmeTor.Extensions;

namespace MelmeTor.Serialization.Xml
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class SerializeTextAttribute : SerializeBase
    {
        private bool setDefaultIfMissing = true;

        public SerializeTextAttribute()
        {
        }

        public override void Append(MelmeTor.Model.Container container, XElement parent, SerializeProperty property, Object target)
        {
            Object value = property.FindValue(target);

            if (value != null)
            {
                // For properties that ReflectionHelpers.IsPrimitive accepts, values equal to
                // Default are left out, and reading them back leaves Default through Assign.
                if (ReflectionHelpers.IsPrimitive(property.Property) && Utils.AreEqual(value, Default))
                {
                    return;
                }
                // XElement.SetValue replaces every child node of the element with this text.
                parent.SetValue(XmlSerializer.ToString(value));
            }
        }

        public override void Assign(MelmeTor.Model.Container container, XElement parent, SerializeProperty property, Object target)
        {
            Object instance = property.FindTarget(target);
            var pi = property.FindProperty(target);

            string value = ValueFromPath(parent, null, null);

            object o = property.Serialize.Default;
            if (Utils.IsNotNull(ParseMethod))
            {
                o = target.GetType().GetMethod(ParseMethod).Invoke(target, new object[] { value });
            }
            else
            {
                // Unlike the child-element variant, an empty text counts as missing here, so ""
                // never reaches FromString.
                if (!string.IsNullOrEmpty(value))
                {
                    o = XmlSerializer.FromString(value, container, pi.PropertyType);
                }
            }

            bool exists = Utils.IsNotNull(o);
            bool valueType = !ReflectionHelpers.IsPrimitive(pi);
            if (exists || (valueType && SetDefaultIfMissing))
            {
                if (instance == null)
                {
                    throw new ArgumentException(string.Format("Can not assign `{0}` property on object `{1}` because instance is null", property.Property.Name, property.Property.DeclaringType.Name));
                }
                SerializeProperty.EnsurePublicSetter(pi);
                pi.SetValue(instance, o, null);
            }
        }

        /// <summary>
        /// The path and target are ignored. The value is the full text of the given element,
        /// including the text of its descendants.
        /// </summary>
        public override string ValueFromPath(XElement xElement, string path, Object target)
        {
            return xElement.Value;
        }

        public bool SetDefaultIfMissing
        {
            get { return setDefaultIfMissing; }
            set { setDefaultIfMissing = value; }
        }
    }
}
