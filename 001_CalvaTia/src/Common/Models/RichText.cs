/*
 * Wraps a string so that rich text is compared by content, with equality and hashing both based on
 * Value.
 */
using System;
using MelmeTor;

namespace CalvaTia.Common.Models
{
    public class RichText : IEquatable<RichText>
    {
        public RichText() { }

        public RichText(string value)
        {
            Value = value;
        }

        public string Value { get; set; }

        public override string ToString() => Value;

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            // The runtime types must match exactly, so a RichText never equals an instance of a
            // subclass, even when Value is the same.
            if (!GetType().Equals(obj.GetType()))
                return false;
            return this.Equals(obj as RichText);
        }

        public virtual bool Equals(RichText other)
        {
            return Value.AreEqual(other.Value);
        }

        /// <summary>
        /// A null Value hashes to 0.
        /// </summary>
        public override int GetHashCode() => Value?.GetHashCode() ?? 0;
    }
}
