using System.ComponentModel;
using System.Diagnostics;

namespace MelmeTor.Extensions
{
    public static class PropertyChangedExtensions
    {
        /// <summary>
        /// Asserts (in debug builds) that the change is one of the named property; an empty name
        /// means all properties and passes too.
        /// </summary>
        public static bool VerifyIsPropertyValue(this PropertyChangedEventArgs args, string propertyName)
        {
            var isProperty = string.IsNullOrEmpty(args.PropertyName) || args.PropertyName == propertyName;
            Debug.Assert(isProperty, "Unexpected property change", "{0} changed, {1} expected", args.PropertyName, propertyName);
            return isProperty;
        }
    }
}
