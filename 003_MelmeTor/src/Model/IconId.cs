using System;

namespace MelmeTor.Model
{
    public class IconId : IEquatable<IconId>
    {
        public IconId(string id)
        {
            Id = id;
        }

        /// <summary>
        /// The icon at the given position of an image strip; the id is "file#index".
        /// </summary>
        public IconId(string file, int index)
            : this(string.Format("{0}#{1}", file, index))
        {
        }

        /// <summary>
        /// The icon at the given position of a numbered image strip; the id is "file#index".
        /// </summary>
        public IconId(int file, int index)
            : this(file.ToString(System.Globalization.CultureInfo.InvariantCulture), index)
        {
        }

        /// <summary>
        /// An icon given by a hidden resource number; the id is that number (a placeholder, not
        /// decoded).
        /// </summary>
        public IconId(int resource)
            : this(resource.ToString(System.Globalization.CultureInfo.InvariantCulture))
        {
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
