/*
 * Maps objects to XML and back, driven by attributes. Each serializable property carries one
 * SerializeBase subclass that writes it into an XElement (Append), reads it back onto an object
 * (Assign) and fetches its raw text by a dotted path (ValueFromPath). ReflectionHelpers finds
 * those properties across the class hierarchy, and ReferenceAttribute together with MustReadNow
 * and MustWriteNow decides for each object whether a property takes part. The variants store a
 * value as an attribute, as a wrapped child element, as loose list items in the parent, as
 * prefixed attributes of a nested object, or pick between attribute and element per object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Patterns;
using MelmeTor.Serialization.Xml;

namespace MelmeTor.Serialization.Xml
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class ReferenceAttribute : Attribute
    {
        /// <summary>
        /// Returns the first ReferenceAttribute on the type or on any base class (inherit is true),
        /// or null when none is declared.
        /// </summary>
        public static Cache<Type, ReferenceAttribute> Get = new Cache<Type, ReferenceAttribute>(a => (from b in a.GetCustomAttributes(typeof(ReferenceAttribute), true).Cast<ReferenceAttribute>()
                                                                                                      select b).FirstOrDefault<ReferenceAttribute>());

        /// <summary>
        /// True exactly when Get finds an attribute; MustReadNow and MustWriteNow test it before
        /// they call QueryMode.
        /// </summary>
        public static Cache<Type, bool> Has = new Cache<Type, bool>(a => Utils.IsNotNull(ReferenceAttribute.Get[a]));

        /// <summary>
        /// Names a public property of type Mode on the marked class, which gives that object's
        /// current mode; when left empty, every object of the class counts as Reference.
        /// </summary>
        public string ModeProperty { get; set; }

        public static Mode QueryMode(object target)
        {
            Mode mode = Mode.Reference;
            // The type must carry ReferenceAttribute: for an unmarked type Get yields null and the
            // next line throws NullReferenceException.
            ReferenceAttribute referenceAttribute = ReferenceAttribute.Get[target.GetType()];
            if (!string.IsNullOrEmpty(referenceAttribute.ModeProperty))
            {
                mode = (Mode)target.GetType().GetProperty(referenceAttribute.ModeProperty).GetValue(target, null);
            }
            return mode;
        }

        public enum Mode
        {
            Reference,
            Serialize,
            // The names a ModeProperty gives the two modes: None while a node is written as a
            // reference, Serialization while it is read or written in full.
            None = Reference,
            Serialization = Serialize
        }
    }

    public static class ReflectionHelpers
    {
        /// <summary>
        /// Holds the SerializeBase-marked properties of each type, in SerializePropertiesImpl
        /// order, materialised into an array.
        /// </summary>
        public static Cache<Type, SerializeProperty[]> SerializeProperties = new Cache<Type, SerializeProperty[]>((a) => ReflectionHelpers.SerializePropertiesImpl(a).ToArray<SerializeProperty>());

        /// <summary>
        /// Looks up a public method with that name that takes exactly one string; GetMethod yields
        /// null when there is none.
        /// </summary>
        public static Cache<Type, System.Reflection.MethodInfo> ParseMethod = new Cache<Type, System.Reflection.MethodInfo>((a) => a.GetMethod(MelmeTor.aj.rq(-1496299831), new Type[]
            {
                typeof(string)
            }));

        /// <summary>
        /// Same method name as ParseMethod, but the overload that takes a Container before the
        /// string.
        /// </summary>
        public static Cache<Type, System.Reflection.MethodInfo> ParseMethodBase = new Cache<Type, System.Reflection.MethodInfo>((a) => a.GetMethod(MelmeTor.aj.rq(-1496299831), new Type[]
            {
                typeof(Container),
                typeof(string)
            }));

        /// <summary>
        /// Walks Properties(type) and keeps each property that carries any SerializeBase-derived
        /// attribute, inherited ones included; each kept property is paired with the first such
        /// attribute found.
        /// </summary>
        public static IEnumerable<SerializeProperty> SerializePropertiesImpl(Type type)
        {
            foreach (System.Reflection.PropertyInfo propertyInfo in from c in ReflectionHelpers.Properties(type)
                                                                    where (ReflectionHelpers.IsPrimitive(c) ? ((c.GetCustomAttributes(typeof(SerializeBase), true) as SerializeBase[]).Length != 0) : c.GetCustomAttributes(typeof(SerializeBase), true).Length != 0)
                                                                    select c)
            {
                yield return new SerializeProperty(propertyInfo, (SerializeBase)propertyInfo.GetCustomAttributes(typeof(SerializeBase), true)[0]);
            }
        }

        public static IEnumerable<System.Reflection.PropertyInfo> Properties(Type type)
        {
            // DeclaredOnly lists each class's own public instance properties once, and the chain
            // is concatenated class by class in the reverse of SuperclassChain's order, so an
            // inherited property is not collected twice.
            return type.SuperclassChain().Reverse().SelectMany((Type b) => b.GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.DeclaredOnly)).ToArray<System.Reflection.PropertyInfo>();
        }

        /// <summary>
        /// Covers CLR primitive types only (bool, char, the integer and floating-point types).
        /// String, decimal, DateTime and enums count as non-primitive, which changes how the
        /// attribute classes treat null and Default.
        /// </summary>
        public static bool IsPrimitive(System.Reflection.PropertyInfo info)
        {
            return info.PropertyType.IsPrimitive;
        }
    }

    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class SerializeAttributeAttribute : SerializeBase
    {
        /// <summary>
        /// Defaults to true, so a missing attribute can reset a non-primitive property to Default;
        /// see Assign.
        /// </summary>
        private bool setDefaultIfMissing = true;

        public override void Append(Container container, System.Xml.Linq.XElement parent, SerializeProperty property, object target)
        {
            // A null value writes no attribute at all.
            object obj = property.FindValue(target);
            if (obj != null)
            {
                // A primitive value equal to Default by Utils.AreEqual is omitted, and Assign
                // restores it from Default when reading. Example: with Default 0, a value of 0
                // writes nothing and a value of 5 writes the attribute.
                if (ReflectionHelpers.IsPrimitive(property.Property) && Utils.AreEqual(obj, this.Default))
                {
                    return;
                }
                // Written where ValueFromPath reads it: PathXml, or the property name when unset.
                string[] path = property.getPathXml().Split('.');
                // Each segment but the last names a child element, reused when it already exists
                // so that properties sharing a prefix land in one element. For example, PathXml
                // "Size.Width" finds or adds <Size> and writes the attribute Width on it.
                for (int i = 0; i < path.Length - 1; i++)
                {
                    System.Xml.Linq.XElement node = parent.Element(path[i]);
                    if (node == null) parent.Add(node = new System.Xml.Linq.XElement(path[i]));
                    parent = node;
                }
                parent.AddAttribute(path[path.Length - 1], XmlSerializer.ToString(obj));
            }
        }

        public override void Assign(Container container, System.Xml.Linq.XElement parent, SerializeProperty property, object target)
        {
            // The owning object, its PropertyInfo and the raw text all come from
            // SerializeProperty; below, null text is treated as a missing value.
            object obj = property.FindTarget(target);
            System.Reflection.PropertyInfo p = property.FindProperty(target);
            string xmlString = property.FindValue(parent, target);
            // Starts from Default, so an absent or unconverted value falls back to it.
            object obj2 = property.Serialize.Default;
            if (this.ParseMethod != null)
            {
                // A named ParseMethod is looked up on target by name alone and is called even with
                // null text; its result replaces the FromString conversion.
                obj2 = target.GetType().GetMethod(this.ParseMethod).Invoke(target, new object[]
                {
                    xmlString
                });
            }
            else if (xmlString != null)
            {
                obj2 = XmlSerializer.FromString(xmlString, container, p.PropertyType);
            }
            // Assigns when the value is non-null or the property is non-primitive, and also when
            // the value is set or SetDefaultIfMissing allows null. Trace with a missing attribute
            // and Default null: an int property is left untouched, while a string property is set
            // to null, or kept when SetDefaultIfMissing is false.
            if ((obj2 != null || !ReflectionHelpers.IsPrimitive(p)) && (Utils.IsNotNull(obj2) || this.SetDefaultIfMissing))
            {
                // A null owner cannot take the value and raises ArgumentException, formatted with
                // the property name and its declaring class name.
                if (Utils.IsNull(obj))
                {
                    throw new ArgumentException(string.Format(MelmeTor.aj.rq(-1496299835), property.Property.Name, property.Property.DeclaringType.Name));
                }
                SerializeProperty.EnsurePublicSetter(p);
                p.SetValue(obj, obj2, null);
            }
        }

        public override string ValueFromPath(System.Xml.Linq.XElement xElement, string path, object target)
        {
            System.Xml.Linq.XElement xelement = xElement;
            int num = 0;
            // Mirrors Append's layout: every segment but the last is a child element name and the
            // last is an attribute name. A one-segment path skips the loop and reads the attribute
            // on xElement itself; any missing element or attribute yields null.
            string[] collection = path.Split(new char[]
            {
                '.'
            });
            while (num < collection.Length - 1 && xelement != null)
            {
                xelement = xelement.Element(collection[num]);
                num++;
            }
            if (xelement != null)
            {
                System.Xml.Linq.XAttribute xattribute = xelement.Attribute(collection[num]);
                if (xattribute != null)
                {
                    return xattribute.Value;
                }
            }
            return null;
        }

        public bool SetDefaultIfMissing
        {
            get
            {
                return this.setDefaultIfMissing;
            }
            set
            {
                this.setDefaultIfMissing = value;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class SerializeAttributeInlineAttribute : SerializeBase
    {
        /// <summary>
        /// Flattens the nested object into attributes on parent, each named from the outer property
        /// name, the separator string and the inner property name, so no child element is created.
        /// </summary>
        public override void Append(Container container, System.Xml.Linq.XElement parent, SerializeProperty property, object target)
        {
            object obj = property.Property.GetValue(target, null);
            if (obj != null)
            {
                // Properties come from the declared property type, not from the runtime type of
                // obj. Collection-typed ones are skipped, except string, which is IEnumerable but
                // is written as one value.
                foreach (SerializeProperty serializeProperty in from a in ReflectionHelpers.SerializeProperties[property.Property.PropertyType]
                                                                where !typeof(System.Collections.IEnumerable).IsAssignableFrom(a.Property.PropertyType) || a.Property.PropertyType.Equals(typeof(string))
                                                                select a)
                {
                    if (serializeProperty.FindValue(obj) != null)
                    {
                        parent.AddAttribute(property.Property.Name + MelmeTor.aj.rq(-1496286319) + serializeProperty.Property.Name, XmlSerializer.ToString(serializeProperty.FindValue(obj)));
                    }
                }
            }
        }

        public override void Assign(Container container, System.Xml.Linq.XElement parent, SerializeProperty property, object target)
        {
            // When no attribute carries this property's prefix, the nested object is left as it
            // is, null included, so absent data never creates an instance.
            if (!parent.Attributes().Any(b => b.Name.LocalName.StartsWith(property.Property.Name + MelmeTor.aj.rq(-1496286319))))
            {
                return;
            }
            object value = property.Property.GetValue(target, null);
            if (value == null)
            {
                // Needs a public parameterless constructor on the declared type; the new instance
                // is stored before its properties are filled.
                value = Activator.CreateInstance(property.Property.PropertyType);
                SerializeProperty.EnsurePublicSetter(property.Property);
                property.Property.SetValue(target, value, null);
            }
            // Unlike Append, this loop also visits collection-typed inner properties; those
            // without a matching attribute are skipped unless they are mandatory.
            foreach (SerializeProperty serializeProperty in ReflectionHelpers.SerializeProperties[property.Property.PropertyType])
            {
                System.Xml.Linq.XAttribute xattribute = parent.Attribute(property.Property.Name + MelmeTor.aj.rq(-1496286319) + serializeProperty.Property.Name);
                if (xattribute != null)
                {
                    string value2 = xattribute.Value;
                    System.Reflection.PropertyInfo p = serializeProperty.FindProperty(value);
                    object obj = serializeProperty.FindTarget(value);
                    object obj2 = property.Serialize.Default;
                    if (this.ParseMethod != null)
                    {
                        obj2 = value.GetType().GetMethod(this.ParseMethod).Invoke(value, new object[]
                        {
                            value2
                        });
                    }
                    else if (value2 != null)
                    {
                        obj2 = XmlSerializer.FromString(value2, container, p.PropertyType);
                    }
                    // There is no SetDefaultIfMissing check here: a non-primitive inner property
                    // can be set to null, and a primitive one is never given null.
                    if (obj2 != null || !ReflectionHelpers.IsPrimitive(p))
                    {
                        p.SetValue(obj, obj2, null);
                    }
                }
                else if (serializeProperty.Serialize.IsMandatory)
                {
                    // A missing attribute for a mandatory inner property aborts the whole read.
                    throw new XmlSerializerException();
                }
            }
        }

        public override string ValueFromPath(System.Xml.Linq.XElement xElement, string path, object target)
        {
            // Path lookup is not available for inline properties; every call throws.
            throw new NotSupportedException();
        }
    }

    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class SerializeAttributeOrElementAttribute : SerializeBase
    {
        /// <summary>
        /// Names a public parameterless method on the target that returns Mode. It is called on
        /// every Append, Assign and ValueFromPath, so the choice can differ per object and per
        /// call.
        /// </summary>
        public string ModeMethod { get; set; }

        public override void Append(Container container, System.Xml.Linq.XElement parent, SerializeProperty property, object target)
        {
            // Delegates to a fresh inner attribute built for this call; nothing is kept between
            // calls.
            this.CreateInnerType(this.Mod(target)).Append(container, parent, property, target);
        }

        public override void Assign(Container container, System.Xml.Linq.XElement parent, SerializeProperty property, object target)
        {
            this.CreateInnerType(this.Mod(target)).Assign(container, parent, property, target);
        }

        public override string ValueFromPath(System.Xml.Linq.XElement xElement, string path, object target)
        {
            return this.CreateInnerType(this.Mod(target)).ValueFromPath(xElement, path, target);
        }

        private Mode Mod(object target)
        {
            // GetMethod looks the method up by name alone: a missing name gives null, and Invoke
            // then throws NullReferenceException. Overloads make the lookup ambiguous.
            return (Mode)target.GetType().GetMethod(this.ModeMethod).Invoke(target, null);
        }

        private SerializeBase CreateInnerType(Mode m)
        {
            // Settings that are not copied keep the inner class's defaults, so the attribute
            // branch always runs with SetDefaultIfMissing true.
            switch (m)
            {
                case Mode.Attribute:
                    return new SerializeAttributeAttribute
                    {
                        Path = this.Path,
                        PathXml = this.PathXml,
                        IsMandatory = this.IsMandatory,
                        Default = this.Default,
                        ParseMethod = this.ParseMethod,
                        MustWrite = this.MustWrite,
                        ReferenceMode = this.ReferenceMode
                    };
                case Mode.Element:
                    return new SerializeElementAttribute
                    {
                        Path = this.Path,
                        PathXml = this.PathXml,
                        IsMandatory = this.IsMandatory,
                        Default = this.Default,
                        ParseMethod = this.ParseMethod,
                        MustWrite = this.MustWrite,
                        ReferenceMode = this.ReferenceMode
                    };
                default:
                    // Only the underlying values 0 and 1 are handled; any other integer cast to
                    // Mode throws here.
                    throw new NotSupportedException();
            }
        }

        public enum Mode
        {
            Attribute,
            Element,
            // The same two places named from the element's view: inside it as an attribute,
            // outside it as a child element.
            Inside = Attribute,
            Outside = Element
        }
    }

    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public abstract class SerializeBase : Attribute
    {
        public string Path { get; set; }

        public string PathXml { get; set; }

        public bool IsMandatory { get; set; }

        /// <summary>
        /// The fallback value when reading, and for primitive attribute values the value that is
        /// left unwritten.
        /// </summary>
        public object Default { get; set; }

        public string ParseMethod { get; set; }

        /// <summary>
        /// Each names a bool property on the target; when it is false, the property is skipped for
        /// reading (MustRead) or writing (MustWrite). Empty means always.
        /// </summary>
        public string MustRead { get; set; }

        public string MustWrite { get; set; }

        /// <summary>
        /// When left unset it is Reference, the enum's zero value; MustReadNow shows how it
        /// filters.
        /// </summary>
        public ReferenceAttribute.Mode ReferenceMode { get; set; }

        /// <summary>
        /// True only when the MustRead condition holds and, for classes marked with
        /// ReferenceAttribute, the object's current mode differs from ReferenceMode. Example: with
        /// ReferenceMode unset (Reference), the property is read only while the object is in
        /// Serialize mode; with ReferenceMode set to Serialize, it is read only in Reference mode.
        /// </summary>
        public bool MustReadNow(object target)
        {
            if (!this.MustNow(target, this.MustRead))
            {
                return false;
            }
            if (!ReferenceAttribute.Has[target.GetType()])
            {
                return true;
            }
            return ReferenceAttribute.QueryMode(target) != this.ReferenceMode;
        }

        public bool MustWriteNow(object target)
        {
            if (!this.MustNow(target, this.MustWrite))
            {
                return false;
            }
            if (!ReferenceAttribute.Has[target.GetType()])
            {
                return true;
            }
            return ReferenceAttribute.QueryMode(target) != this.ReferenceMode;
        }

        /// <summary>
        /// Reads the named property by reflection and unboxes it to bool, so it must be a bool
        /// property; a null or empty name counts as true.
        /// </summary>
        private bool MustNow(object target, string conditionProperty)
        {
            bool result = true;
            if (!string.IsNullOrEmpty(conditionProperty))
            {
                result = (bool)target.GetType().GetProperty(conditionProperty).GetValue(target, null);
            }
            return result;
        }

        public abstract void Append(Container container, System.Xml.Linq.XElement parent, SerializeProperty property, object target);

        public abstract void Assign(Container container, System.Xml.Linq.XElement parent, SerializeProperty property, object target);

        public abstract string ValueFromPath(System.Xml.Linq.XElement xElement, string path, object target);
    }

    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class SerializeElementAttribute : SerializeBase
    {
        public override void Append(Container container, System.Xml.Linq.XElement parent, SerializeProperty property, object target)
        {
            // Reads the property directly and wraps any non-null value in a child element named
            // after the property; a null value writes nothing.
            object value = property.Property.GetValue(target, null);
            if (value != null)
            {
                System.Xml.Linq.XElement xelement = new System.Xml.Linq.XElement(property.Property.Name);
                // Dictionaries are matched by exact runtime type, before any check on the declared
                // type. IEnumerable<T> matches only when the property is declared as exactly that
                // interface, not as List<T> or an array.
                if (value.GetType().Equals(typeof(Dictionary<string, object>)))
                {
                    xelement.AddAll<Dictionary<string, object>>(container, (Dictionary<string, object>)value);
                }
                else if (property.Property.PropertyType.IsGenericType && property.Property.PropertyType.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                {
                    xelement.AddAll<IEnumerable<object>>(container, (IEnumerable<object>)value);
                }
                else if (property.Property.PropertyType.IsArray || value is Array)
                {
                    // Arrays are recognised by declared type or by runtime value, so an
                    // object-typed property that holds an array is also written as a list of
                    // items.
                    xelement.AddAll<Array>(container, (Array)value);

                }
                else
                {
                    xelement.Add(XmlSerializer.ToXml(value, container));
                }
                parent.Add(xelement);
            }
        }

        public override void Assign(Container container, System.Xml.Linq.XElement parent, SerializeProperty property, object target)
        {
            // Only the child element named after the property is read; that element's children
            // hold the value.
            System.Xml.Linq.XElement xelement = parent.Element(property.Property.Name);
            if (xelement != null)
            {
                object obj = null;
                if (property.Property.PropertyType.Equals(typeof(Dictionary<string, object>)))
                {
                    obj = new Dictionary<string, object>();
                    container.AssignAll<Dictionary<string, object>>((Dictionary<string, object>)obj, xelement.Elements());
                }
                else if (property.Property.PropertyType.IsGenericType && property.Property.PropertyType.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                {
                    System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
                    container.AssignAll<System.Collections.ArrayList>(arrayList, xelement.Elements());
                    // ArrayList.ToArray(Type) builds a T[] for IEnumerable<T> and throws
                    // InvalidCastException if an item is not of type T.
                    obj = arrayList.ToArray(property.Property.PropertyType.GetGenericArguments().First<Type>());
                }
                else if (property.Property.PropertyType.IsArray || xelement.Elements().Count<System.Xml.Linq.XElement>() > 1)
                {
                    List<object> list = new List<object>();
                    container.AssignAll(list, xelement.Elements());
                    if (property.Property.PropertyType.IsArray)
                    {
                        obj = list.ToArrayOfType(property.Property.PropertyType.GetElementType());
                    }
                    else
                    {
                        obj = list.ToArray();
                    }
                }
                else if (property.Property.PropertyType == typeof(Type))
                {
                    // First throws when the wrapper has no child; the type name is that child's
                    // text.
                    string xmlString = xelement.Elements().First<System.Xml.Linq.XElement>().Value;
                    obj = Singleton<ClassLoader>.Instance.TypeByString(xmlString);
                }
                else
                {
                    System.Xml.Linq.XElement xelement2 = xelement.Elements().FirstOrDefault<System.Xml.Linq.XElement>();
                    if (xelement2 != null)
                    {
                        // The child element's local name chooses the type that XmlUtils.Create
                        // builds, and AssignFromXml then fills in its properties.
                        obj = XmlUtils.Create<object>(container, xelement2.Name.LocalName);
                        XmlSerializer.AssignFromXml(obj, container, xelement2);
                    }
                    else if (property.Serialize.IsMandatory)
                    {
                        throw new XmlSerializerException(string.Format(MelmeTor.aj.rq(-1496299792), property.Property.Name, parent.Name.LocalName));
                    }
                }
                // Every branch above ends here, so an empty wrapper on a non-mandatory property
                // sets the property to null.
                SerializeProperty.EnsurePublicSetter(property.Property);
                property.Property.SetValue(target, obj, null);
                return;
            }
            // With no wrapper element, the property keeps its current value unless it is
            // mandatory.
            if (property.Serialize.IsMandatory)
            {
                throw new XmlSerializerException(string.Format(MelmeTor.aj.rq(-1496299792), property.Property.Name, parent.Name.LocalName));
            }
        }

        public override string ValueFromPath(System.Xml.Linq.XElement xElement, string path, object target)
        {
            System.Xml.Linq.XElement xelement = xElement;
            // Here every segment is an element name, unlike in the attribute variant.
            // XElement.Value joins all descendant text, so "a.b" returns the full text inside
            // <a><b>, including text of nested elements.
            string[] array = path.Split(new char[]
            {
                '.'
            });
            for (int i = 0; i < array.Length; i++)
            {
                if (xelement == null)
                {
                    break;
                }
                xelement = xelement.Element(array[i]);
            }
            if (xelement == null)
            {
                return null;
            }
            return xelement.Value;
        }
    }

    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class SerializeElementsAttribute : SerializeBase
    {
        public override void Append(Container container, System.Xml.Linq.XElement parent, SerializeProperty property, object target)
        {
            // A null value writes nothing.
            System.Collections.IList list = property.Property.GetValue(target, null) as System.Collections.IList;
            // A value that is not an IList writes nothing either; arrays implement IList, so they
            // are written.
            if (list == null)
            {
                return;
            }
            foreach (object obj in list)
            {
                // Items go straight into parent with no wrapper, which is why Assign must tell
                // them apart from other properties' elements.
                parent.Add(XmlSerializer.ToXml(obj, container));
            }
        }

        public override void Assign(Container container, System.Xml.Linq.XElement parent, SerializeProperty property, object target)
        {
            // Reserved names are all serialized property names of the target's runtime type;
            // children of parent with any of these names are not taken as items.
            HashSet<string> hashSet = ReflectionHelpers.SerializeProperties[target.GetType()].Select((c) => c.Property.Name).ToHashSet<string>();
            System.Collections.IList list = property.Property.GetValue(target, null) as System.Collections.IList;
            // Arrays also implement IList but are fixed-size, so Add would fail on them. An
            // existing non-array list is appended to without being cleared.
            if (list != null && !property.Property.PropertyType.IsArray)
            {
                DoAssign(container, parent, hashSet, list);
                return;
            }
            if (property.Property.PropertyType.IsArray)
            {
                // For arrays, a temporary list collects the items, and a typed array then replaces
                // the property value.
                list = new List<object>();
                DoAssign(container, parent, hashSet, list);
                SerializeProperty.EnsurePublicSetter(property.Property);
                property.Property.SetValue(target, list.ToArrayOfType(property.Property.PropertyType.GetElementType()), null);
                return;
            }
            // A null non-array list cannot be filled, because no instance is created for it.
            throw new NotSupportedException();
        }

        public override string ValueFromPath(System.Xml.Linq.XElement xElement, string path, object target)
        {
            System.Xml.Linq.XElement xelement = xElement;
            string[] array = path.Split(new char[]
            {
                '.'
            });
            for (int i = 0; i < array.Length; i++)
            {
                if (xelement == null)
                {
                    break;
                }
                xelement = xelement.Element(array[i]);
            }
            if (xelement == null)
            {
                return null;
            }
            return xelement.Value;
        }

        private static void DoAssign(Container container, System.Xml.Linq.XElement parent, HashSet<string> reservedWords, System.Collections.IList list)
        {
            // Items are created with FromXml<object> in document order, and the list receives them
            // in that order.
            foreach (System.Xml.Linq.XElement xelement in from xe in parent.Elements()
                                                          where !reservedWords.Contains(xe.Name.LocalName)
                                                          select xe)
            {
                list.Add(XmlSerializer.FromXml<object>(container, xelement));
            }
        }
    }
}
