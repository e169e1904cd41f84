using System;

namespace MelmeTor.Model
{
    public class IconId : IEquatable<IconId>
    {
        public IconId(string id)
        {
            Id = id;
        }

        public static IconId Empty = new IconId(string.Empty);

        string _id;
        public string Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        public override string ToString()
        {
            return Id;
        }

        public override bool Equals(object obj)
        {
            // Other types become null here and take the same check as a null IconId.
            return Equals(obj as IconId);
        }

        public bool Equals(IconId other)
        {
            // Keys compare ordinally and case-sensitively, so "a" and "A" name different icons.
            return Utils.IsNotNull(other) && Id.Equals(other.Id);
        }

        public override int GetHashCode()
        {
            // Hash comes from Id alone, matching Equals, so equal identifiers share dictionary
            // buckets.
            return Id.GetHashCode();
        }
    }
}
