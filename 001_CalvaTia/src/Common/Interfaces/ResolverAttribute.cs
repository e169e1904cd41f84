/*
 * Wraps one attribute as a resolver that accepts every target and value, and fixes a target by
 * writing the value straight through that attribute. Modification comes from the attribute's Name
 * at construction. Equality and hashing depend only on the wrapped attribute.
 */
using System;
using CalvaTia.Common.Interfaces;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using MelmeTor.Serialization.Xml;

namespace CalvaTia.Common.Interfaces {
    public class ResolverAttribute : Base, IEquatable<ResolverAttribute>, IResolver {
        #region Fields - nature - resource
        LocalizedText _modification;
        IAttribute _attribute; 
        #endregion
        #region Constructors
        /// <summary>
        /// Reads attribute.Name before storing the attribute, so a null attribute fails here rather
        /// than later in Fix.
        /// </summary>
        public ResolverAttribute(Container container, IAttribute attribute)
            : base(container) {
                Modification = attribute.Name;
                Attribute = attribute;
        }
        #endregion
        #region Properties - nature - resource
        public LocalizedText Modification { 
            get { return _modification; }
            private set { _modification = value; }
        }
        public IAttribute Attribute { 
            get { return _attribute; } 
            private set { _attribute = value; }
        }
        #endregion
        #region Methods - implementation - IResolver
        /// <summary>
        /// Accepts every target and value pair, so Fix is always attempted.
        /// </summary>
        public bool CanFix(object target, object value) {
            return true;
        }
        public void Fix(object target, object value) {
            Attribute.Set(target, value);
        }
        #endregion
        #region Methods - implementation - Object
        public override int GetHashCode() {
            return Attribute.GetHashCode();
        }
        public override bool Equals(object obj) {
            return Equals(obj as ResolverAttribute);
        }
        public bool Equals(ResolverAttribute other) {
            if ((object)other == null)
                return false;
            // Requires the exact same runtime type, so a subclass instance wrapping the same
            // attribute is not equal.
            if (GetType().Equals(other.GetType()) == false)
                return false;
            return (Attribute.Equals(other.Attribute));
        } 
        #endregion
    }
}
