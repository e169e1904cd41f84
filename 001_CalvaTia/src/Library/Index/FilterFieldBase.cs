/*
 * Base for filters that match one index field against one value. Equality and hashing cover the
 * field name and the value. Equality also requires the same runtime type, so filters of different
 * subclasses with equal field and value stay distinct.
 */
namespace CalvaTia.Library.Index
{
    using System;
    using MelmeTor;
    using MelmeTor.Model;

    /// <summary>
    /// Base class for field value searches.
    /// </summary>
    /// <typeparam name="T">The type of value.</typeparam>
    public abstract class FilterFieldBase<T> : FilterBase, IEquatable<FilterFieldBase<T>>
    {
        private string m_field;
        private T m_value;

        public FilterFieldBase(Container container, string field, T value) : base(container)
        {
            Field = field;
            Value = value;
        }

        public string Field
        {
            get
            {
                return m_field;
            }

            set
            {
                m_field = value;
            }
        }

        public T Value
        {
            get
            {
                return m_value;
            }

            set
            {
                m_value = value;
            }
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as FilterFieldBase<T>);
        }

        public override int GetHashCode()
        {
            // Both Field and Value must be non-null here, since GetHashCode is called on each.
            return Field.GetHashCode() ^ Value.GetHashCode();
        }

        public bool Equals(FilterFieldBase<T> other)
        {
            // A null argument, or one that is not a FilterFieldBase<T> and so becomes null in
            // Equals(object), yields false.
            return other.IsNotNull() &&
                this.GetType().AreEqual(other.GetType()) &&
                Field.AreEqual(other.Field) &&
                Value.AreEqual(other.Value);
        }

        public override string ToString()
        {
            // Doubled braces are literal, so field "title" and value "Intro" give {title: Intro}.
            return string.Format("{{{0}: {1}}}", Field, Value);
        }
    }
}
