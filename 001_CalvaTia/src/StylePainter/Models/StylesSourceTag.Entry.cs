using System;
using System.Xml.Linq;
using CalvaTia.Library.Index;
using MelmeTor.Model;
using MelmeTor.Serialization.Xml;

namespace CalvaTia.StylePainter.Models
{
    public partial class StylesSourceTag
    {
        /// <summary>
        /// The name the tag is stored under in the presentation's tags.
        /// </summary>
        public static string Key
        {
            get { return TAG; }
        }

        /// <summary>
        /// A tag for styles loaded now from the entry, whose file is dated publishDate.
        /// </summary>
        public StylesSourceTag(IndexEntry entry, DateTime publishDate) : this()
        {
            Timestamp = DateTime.UtcNow;
            SourceRoot = entry.Root;
            SourcePath = entry.Path;
            SourceFile = entry.File;
            SourcePublishDate = publishDate;
        }

        /// <summary>
        /// The tag's value as Save stores it, so Load reads it back.
        /// </summary>
        public override string ToString()
        {
            return XmlSerializer.ToXml(this, (Container)null).ToString(SaveOptions.DisableFormatting);
        }
    }
}
