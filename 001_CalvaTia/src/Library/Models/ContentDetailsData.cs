/*
 * Carries a content URL with its size and format as a small value object: Equals checks all three
 * properties and GetHashCode XORs their hashes.
 */
using System;
using MelmeTor;

namespace CalvaTia.Library.Models
{
    public class ContentDetailsData : IEquatable<ContentDetailsData>
    {
        private string url;
        private string size;
        private string format;
       
        public ContentDetailsData()
        {
        }

        public string Url
        {
            get { return url; }
            set { url = value; }
        }

        public string Size
        {
            get { return size; }
            set { size = value; }
        }

        public string Format
        {
            get { return format; }
            set { format = value; }
        }

        public override bool Equals(object obj)
        {
            // Arguments that are not a ContentDetailsData become null through the as cast and are
            // passed on to the typed overload.
            return Equals(obj as ContentDetailsData);
        }

        public bool Equals(ContentDetailsData other)
        {
            // Later comparisons run only after Utils.IsNotNull(other) returned true, and the chain
            // stops at the first mismatch.
            return Utils.IsNotNull(other)
                && Utils.AreEqual(Url, other.Url)
                && Utils.AreEqual(Size, other.Size)
                && Utils.AreEqual(Format, other.Format);
        }

        public override int GetHashCode()
        {
            // Built from the same three properties that Equals compares.
            return 
                Utils.SafeGetHashCode(Url)
                ^ Utils.SafeGetHashCode(Size)
                ^ Utils.SafeGetHashCode(Format);
        }
    }
}
