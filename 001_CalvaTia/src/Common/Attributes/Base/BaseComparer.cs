/*
 * Compares two objects by the value an IAttribute reads from each of them. Subclasses supply the
 * two-argument Equals, while GetHashCode(object) hashes the value the attribute reads from one
 * target. Two comparers are equal only when they share a runtime type and have equal attributes.
 */
using System;
using System.Collections;
using CalvaTia.Common.Interfaces;
using MelmeTor.Serialization.Xml;

namespace CalvaTia.Common.Attributes.Base
{
    /// <summary>
    /// Base implementation of comparer that compares Attribute values of target object passed to Equals
    /// </summary>
    public abstract class BaseComparer : IEquatable<BaseComparer>, IEqualityComparer
    {
        #region Constructors

        protected BaseComparer() {}

        protected BaseComparer(IAttribute attribute)
        {
            Attribute = attribute;
        }

        #endregion

        private IAttribute attribute;

        #region Members

        [SerializeAttribute]
        public IAttribute Attribute
        {
            get { return attribute; }
            set { attribute = value; }
        }

        public override string ToString()
        {
            return Attribute.ToString();
        }

        public abstract bool Equals(object target0, object target1);

        #endregion

        #region Interface members implementation

        /// <summary>
        /// Gets hashcode of target with attribute
        /// </summary>
        public int GetHashCode(object target)
        {
            // Requires Attribute to be set and its value for target to be non-null, since
            // GetHashCode is called on both.
            return Attribute.Get(target).GetHashCode();
        }

        public override int GetHashCode()
        {
            // A null attribute hashes as 0. Mixing in the runtime type keeps this consistent with
            // Equals(BaseComparer), which demands identical types.
            return GetType().GetHashCode() ^ (Attribute == null ? 0 : Attribute.GetHashCode());
        }

        public override bool Equals(object target)
        {
            return Equals(target as BaseComparer);
        }

        public bool Equals(BaseComparer other)
        {
            if (other == null)
            {
                return false;
            }

            // Requires an exact type match, not mere assignability, so a subclass comparer never
            // equals a base-type one.
            if (!GetType().Equals(other.GetType()))
            {
                return false;
            }

            return Attribute.Equals(other.Attribute);
        }

        #endregion
    }
}
