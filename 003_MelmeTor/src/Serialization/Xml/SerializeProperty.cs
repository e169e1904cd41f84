/*
 * Pairs a reflected property with the serialization attribute that controls it, and resolves that
 * attribute's optional dotted Path against live objects. Writers call FindValue(object) to get the
 * value at the end of the path. Readers call FindTarget and FindProperty to get the object that
 * owns the last property and that property, then set it. FindValue(XElement, object) fetches the
 * raw text through the attribute's ValueFromPath, at PathXml or at the property name when PathXml
 * is empty.
 */
using System;
using System.Reflection;
using System.Xml.Linq;

using MelmeTor.Extensions;

namespace MelmeTor.Serialization.Xml
{
    public class SerializeProperty
    {
        private PropertyInfo property = null;
        private SerializeBase serialize = null;

        public SerializeProperty()
        {
        }

        public SerializeProperty(PropertyInfo property, SerializeBase serialize)
        {
            this.property = property;
            this.serialize = serialize;
        }

        #region Public Properties

        public PropertyInfo Property
        {
            get { return property; }
            set { property = value; }
        }

        public SerializeBase Serialize
        {
            get { return serialize; }
            set { serialize = value; }
        }

        public string FindValue(XElement xElement, Object target)
        {
            string value = Serialize.ValueFromPath(xElement, getPathXml(), target);
            // A null string means the path was not found. Only attributes marked IsMandatory turn
            // that into an exception; for the others, Assign falls back to Default.
            if (value == null && Serialize.IsMandatory)
            {
                throw new XmlSerializerException(string.Format("Missing attribute {0} in xml `{1}`", getPathXml(), xElement.Name.LocalName));
            }
            return value;
        }

        public object FindValue(Object target)
        {
            Object instance = Property.GetValue(target, null);
            if (Serialize.Path != null)
            {
                // Each segment is looked up on the runtime type of the current value, so the path
                // can reach properties the declared type lacks. With Path "A.B" the result is
                // target.Property.A.B.
                foreach (string path in Serialize.Path.SplitByPeriod())
                {
                    instance = instance.GetType().GetProperty(path).GetValue(instance, null);
                }
            }
            return instance;
        }

        public PropertyInfo FindProperty(Object target)
        {
            PropertyInfo propertyInfo;
            getTargetInfo(target, out propertyInfo);
            // Throws ArgumentException before any value is converted when the final property has
            // no public setter.
            EnsurePublicSetter(propertyInfo);
            return propertyInfo;
        }

        public Object FindTarget(Object target)
        {
            PropertyInfo propertyInfo;
            return getTargetInfo(target, out propertyInfo);
        }

        #endregion

        private Object getTargetInfo(Object target, out PropertyInfo pivalue)
        {
            Object instance = target;
            pivalue = Property;

            // With Path "A.B" the loop ends with instance = target.Property.A and pivalue = B on
            // that object's runtime type, so a later SetValue writes target.Property.A.B. Without
            // Path it returns target itself and Property.
            if (Serialize.Path != null)
            {
                foreach (string path in Serialize.Path.SplitByPeriod())
                {
                    // Each step reads pivalue from the previous instance, so the path resolves
                    // as a chain.
                    instance = pivalue.GetValue(instance, null);
                    pivalue = instance.GetType().GetProperty(path);
                }
            }
            return instance;
        }

        internal string getPathXml()
        {
            if (string.IsNullOrEmpty(Serialize.PathXml)) return Property.Name;
            return Serialize.PathXml;
        }

        static public void EnsurePublicSetter(PropertyInfo property)
        {
            // GetSetMethod without arguments returns null for a private setter as well as for a
            // missing one.
            if (Utils.IsNull(property.GetSetMethod()))
            {
                throw new ArgumentException(string.Format("Can not write to `{0}`.{1} property: Setter is either private or missing", property.DeclaringType.Name, property.Name));
            }
        }

        public override string ToString()
        {
            return Property.DeclaringType.Name + "." + Property.Name;
        }
    }
}
