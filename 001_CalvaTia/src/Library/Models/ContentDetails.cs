 /*
  * Holds the descriptive fields of one content item (identifier, title, thumbnail and content
  * URLs, size, format and provider type) as plain settable properties and gives the class value
  * equality. Equals compares all seven properties one by one, and GetHashCode folds the same seven
  * into one number, so both methods depend on the same set of fields.
  */
 using System;
using MelmeTor;

namespace CalvaTia.Library.Models
{
    public class ContentDetails : IEquatable<ContentDetails>
    {
        private System.Guid id;
        private string title;
        private string thumbnailUrl;
        private string contentUrl;
        private string size;
        private string format;
        /// <summary>
        /// Provider kind this item belongs to; it stays at the enum's default value until a caller
        /// assigns it.
        /// </summary>
        private ContentProviderType contentType;
     
        /// <summary>
        /// Leaves every field at its default, so the strings are null and Id is the default Guid
        /// until callers set them.
        /// </summary>
        public ContentDetails()
        {
        }

        public Guid Id
        {
            get { return id; }
            set { id = value; }
        }

        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        public string ThumbnailUrl
        {
            get { return thumbnailUrl; }
            set { thumbnailUrl = value; }
        }

        public string ContentUrl
        {
            get { return contentUrl; }
            set { contentUrl = value; }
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

        public ContentProviderType ContentType
        {
            get { return contentType; }
            set { contentType = value; }
        }

        public override bool Equals(object obj)
        {
            // The as cast turns any argument that is not a ContentDetails into null, which the
            // typed overload then handles.
            return Equals(obj as ContentDetails);
        }

        public bool Equals(ContentDetails other)
        {
            // The && chain stops at the first property that differs, and the property comparisons
            // run only when Utils.IsNotNull(other) returned true.
            return Utils.IsNotNull(other)
                && Utils.AreEqual(Id, other.Id)
                && Utils.AreEqual(Title, other.Title)
                && Utils.AreEqual(ThumbnailUrl, other.ThumbnailUrl)
                && Utils.AreEqual(ContentUrl, other.ContentUrl)
                && Utils.AreEqual(Size, other.Size)
                && Utils.AreEqual(Format, other.Format)
                && Utils.AreEqual(ContentType, other.ContentType);
        }

        public override int GetHashCode()
        {
            // XOR makes the result independent of the order in which properties are combined, and
            // it uses the same properties that Equals compares.
            return Utils.SafeGetHashCode(Id)
                ^ Utils.SafeGetHashCode(Title)
                ^ Utils.SafeGetHashCode(ThumbnailUrl)
                ^ Utils.SafeGetHashCode(ContentUrl)
                ^ Utils.SafeGetHashCode(Size)
                ^ Utils.SafeGetHashCode(Format)
                ^ Utils.SafeGetHashCode(ContentType);
        }
    }
}
