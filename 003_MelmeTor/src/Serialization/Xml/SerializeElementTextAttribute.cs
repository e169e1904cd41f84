/*
 * Maps one property to the text of a child element, which may sit under dotted XML path segments.
 * Append reads the value through SerializeProperty, builds or reuses the intermediate elements and
 * adds the leaf holding XmlSerializer.ToString of the value. Assign reads the same path back with
 * ValueFromPath and may trim lines. It converts the text with a ParseMethod on the target or with
 * XmlSerializer.FromString, then sets the result by reflection on the object that the
 * SerializeProperty path leads to. TrimLines and SetDefaultIfMissing affect reading only.
 */
using System;
using System.Xml.Linq;

using MelmeTor.Extensions;

namespace MelmeTor.Serialization.Xml
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class SerializeElementTextAttribute : SerializeBase
    {
        private bool trimLines = false;
        private bool setDefaultIfMissing = true;

        public SerializeElementTextAttribute()
        {
        }

        /// <summary>
        /// Writes the property as a child element at PathXml, where ValueFromPath reads it, or
        /// named after the property when PathXml is not set. A null value writes no element, so
        /// reading it back leaves the default.
        /// </summary>
        public override void Append(Model.Container container, XElement parent, SerializeProperty property, Object target)
        {
            Object value = property.FindValue(target);

            if (Utils.IsNotNull(value))
            {
                // Every dot-separated segment except the last names an intermediate element, so
                // PathXml "Info.Name" ends up as <Info><Name>value</Name></Info>.
                var path = property.getPathXml().Split('.');
                for (int i = 0; i < path.Length - 1; i++)
                {
                    // Element returns the first existing child of that name, so a second property
                    // at "Info.Age" goes into the same Info element; the leaf is always added as a
                    // new element.
                    var node = parent.Element(path[i]);
                    if (node == null) parent.Add(node = new XElement(path[i]));
                    parent = node;
                }
                parent.Add(new XElement(path[path.Length - 1]) { Value = XmlSerializer.ToString(value) });
            }
        }

        public override void Assign(Model.Container container, XElement parent, SerializeProperty property, Object target)
        {
            Object instance = property.FindTarget(target);
            var pi = property.FindProperty(target);

            string value = property.FindValue(parent, target); // value == null means Initial Value

            if (TrimLines && !string.IsNullOrEmpty(value)) value = value.TrimLines();

            object o = property.Serialize.Default;
            if (!Utils.IsNull(ParseMethod))
            {
                // ParseMethod names a public method on the target's own type that takes the raw
                // string. It is called even when the element is missing, in which case it receives
                // null.
                o = target.GetType().GetMethod(ParseMethod).Invoke(target, new object[] { value });
            }
            else
            {
                if (!Utils.IsNull(value))
                {
                    o = XmlSerializer.FromString(value, container, pi.PropertyType);
                }
            }

            // A non-null result is always written. A null result is still written to
            // reference-typed properties when SetDefaultIfMissing is true, while value-typed
            // properties keep their current value.
            bool exists = Utils.IsNotNull(o);
            bool valueType = !pi.PropertyType.IsValueType;
            if (exists || (valueType && SetDefaultIfMissing))
            {
                if (Utils.IsNull(instance))
                {
                    throw new ArgumentException(string.Format("Can not assign `{0}` property on object `{1}` because instance is null", property.Property.Name, property.Property.DeclaringType.Name));
                }
                SerializeProperty.EnsurePublicSetter(pi);
                pi.SetValue(instance, o, null);
            }
        }

        public override string ValueFromPath(XElement xElement, string pathXml, Object target)
        {
            XElement node = xElement;
            var path = pathXml.Split('.');
            // Descent stops at the first missing segment: with path "A.B" and no A child the loop
            // ends, and null is returned, which callers read as not present.
            for (int i=0; i < path.Length && node != null; i++)
                node = node.Element(path[i]);

            if (node == null) return null;
            return node.Value;
        }

        #region Public Properties

        public bool TrimLines
        {
            get { return trimLines; }
            set { trimLines = value; }
        }

        public bool SetDefaultIfMissing
        {
            get { return setDefaultIfMissing; }
            set { setDefaultIfMissing = value; }
        }

        #endregion
    }
}
