/*
 * Pairs each property of an object that carries a SerializeBase attribute with that attribute,
 * yielding them lazily for XML serialization.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace MelmeTor.Serialization.Xml
{
    public static partial class ReflectionHelpers
    {
        #region Iterators
        /// <summary>
        /// Serializes the properties.
        /// </summary>
        /// <returns>The properties.</returns>
        /// <param name="dataContract">Data contract.</param>
        public static IEnumerable<SerializeProperty> SerializeProperties(object dataContract)
        {
            foreach (var property in dataContract.Properties())
            {
                // Inherited attributes are included, and when several SerializeBase attributes
                // apply, only the first one returned is used.
                SerializeBase serializeAttribute = property.GetCustomAttributes(typeof(SerializeBase), true).OfType<SerializeBase>().FirstOrDefault();
                if (serializeAttribute != null)
				{
					yield return new SerializeProperty() { Property = property, Serialize = serializeAttribute };
				}
			}
        }
        #endregion
    }
}
