/*
 * Base for attributes that check a whole deserialized object: XmlSerializer.Validate looks one up
 * per type and throws with ErrorMessage when IsValid returns false.
 */
using System;
using System.Linq;

using MelmeTor.Patterns;

namespace MelmeTor.Serialization.Xml
{
    public abstract class ValidateAttribute : System.Attribute
    {
        public abstract bool IsValid(object target);
        public abstract string ErrorMessage(object target);

        protected ValidateAttribute()
        {
        }

        /// <summary>
        /// Caches, per type, the first ValidateAttribute declared directly on it. Inherited
        /// attributes are not considered, and types without one map to null.
        /// </summary>
        public static Cache<Type, ValidateAttribute> Get = new Cache<Type, ValidateAttribute>(type => type.GetCustomAttributes(typeof(ValidateAttribute), false).FirstOrDefault() as ValidateAttribute);

    }
}
