/*
 * Value key made of a type, an object and a name, set only by the constructor; equality and
 * hashing both use all three fields, so it can key dictionaries and sets.
 */
namespace CalvaTia.Common.Models
{
    using System;
    using MelmeTor;

    public struct ShapeMatchingKey
    {
        /// <summary>
        /// Chains to this() so the struct counts as fully assigned before its auto-property setters
        /// run.
        /// </summary>
        public ShapeMatchingKey(Type type, object underlyingObject, string name)
            : this()
        {
            this.Type = type;
            this.UnderlyingObject = underlyingObject;
            this.Name = name;
        }

        public Type Type { get; private set; }
        public object UnderlyingObject { get; private set; }
        public string Name { get; private set; }

        public override bool Equals(object other)
        {
            // Anything that is not a boxed ShapeMatchingKey, null included, is unequal.
            return (other is ShapeMatchingKey) && this.Equals((ShapeMatchingKey)other);
        }

        public bool Equals(ShapeMatchingKey other)
        {
            return other.IsNotNull() && (this.Type.AreEqual(other.Type))
                && this.UnderlyingObject.AreEqual(other.UnderlyingObject)
                && this.Name.AreEqual(other.Name);
        }

        public override int GetHashCode()
        {
            // XOR folds the three field hashes into one value.
            return this.Type.SafeGetHashCode() ^ this.UnderlyingObject.SafeGetHashCode() ^ this.Name.SafeGetHashCode();
        }
    }
}
