using System;
using MelmeTor.Patterns;

namespace MelmeTor.Serialization.Xml
{
    /// <summary>
    /// Makes XmlSerializer read the class through its Serialize* markers even when the class has
    /// a public AssignFromXml method of its own. Inherited markers count.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class ForceXmlSerializerAttribute : Attribute
    {
        public static Cache<Type, bool> Has = new Cache<Type, bool>(type => type.IsDefined(typeof(ForceXmlSerializerAttribute), true));
    }
}
