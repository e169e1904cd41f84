using System.Collections.Generic;

namespace CalvaTia.Library.Extensions
{
    /// <summary>
    /// A grouping key that compares by its value.
    /// </summary>
    public class GroupingKey<T>
    {
        public GroupingKey(T value)
        {
            Value = value;
        }

        public T Value { get; private set; }

        public override bool Equals(object obj)
        {
            var other = obj as GroupingKey<T>;
            return other != null && EqualityComparer<T>.Default.Equals(Value, other.Value);
        }

        public override int GetHashCode()
        {
            return Value == null ? 0 : EqualityComparer<T>.Default.GetHashCode(Value);
        }

        public override string ToString()
        {
            return Value == null ? string.Empty : Value.ToString();
        }
    }

    public static class Globals
    {
        /// <summary>Format (filter name) of the exported preview images; see PartPath.IMAGE_EXTENSION.</summary>
        public static readonly string PPT_IMAGE_FORMAT = "png";
    }
}
