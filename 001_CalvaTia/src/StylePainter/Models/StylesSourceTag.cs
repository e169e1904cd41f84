/*
 * Records on a presentation which library part its styles came from: root, path and file, the
 * publish date of that source, and the UTC time the record was written. Update overwrites these
 * fields on the presentation's tag and saves it back, and CleanUp removes the tag.
 * CalculateSourceState looks the part up in the container's library and compares its file date
 * with the recorded publish date. StylesDocument turns the resulting state into its source info
 * text.
 */
using System;
using MelmeTor;
using MelmeTor.Model;
using MsPPt = Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Library;
using MelmeTor.Extensions;
using MelmeTor.Serialization.Xml;
using CalvaTia.Common.Models;
using CalvaTia.Library.Models;
using CalvaTia.Library.Index;

namespace CalvaTia.StylePainter.Models
{
    //
    // a<StylesSourceTag>
    //
    public partial class StylesSourceTag : Tag, IEquatable<StylesSourceTag>
    {        
        /// <summary>
        /// Tag name passed to the base constructor, identifying this tag type.
        /// </summary>
        public static readonly string TAG = "StylesSourceTag";

        public static void Update(MsPPt.Presentation presentation, IndexEntry index, DateTime publishDate)
        {
            var tag = Tag.Load<StylesSourceTag>(presentation);
            // Stored in UTC; StylesDocument converts it to local time for display.
            tag.Timestamp = DateTime.UtcNow;
            tag.SourceRoot = index.Root;
            tag.SourcePath = index.Path;
            tag.SourceFile = index.File;
            // The publish date passed in is later compared with the library part's file date to
            // decide whether the source is outdated.
            tag.SourcePublishDate = publishDate;
            tag.Save(presentation);
        }

        public static void CleanUp(MsPPt.Presentation presentation)
        {
            Tag.Remove<StylesSourceTag>(presentation);
        }

        public StylesSourceState CalculateSourceState(Container container)
        {
            // The part id is built from the same three stored fields that Update copied from the
            // index entry.
            var partPath = new PartPath(SourceRoot, SourcePath, SourceFile);
            var library = container.ComponentByType<Library.Library>();
            var part = library.Parts.PartById(partPath.ID);            
            if (part.IsNull())
            {                                
                // A part id not found in the library yields Unresolved, before any date
                // comparison.
                return StylesSourceState.Unresolved;
            }
            // Compared with Seconds precision; example: a part file dated one minute after the
            // recorded publish date yields Outdated, otherwise the result is UpToDate.
            if (part.FileDate.IsNewerThan(SourcePublishDate, DateTimeUtils.Precision.Seconds))
            {                                
                return StylesSourceState.Outdated;
            }
            return StylesSourceState.UpToDate;
        }

        public StylesSourceTag() : base(StylesSourceTag.TAG)
        {            
        }
        
        [SerializeAttribute]
        public String SourceRoot
        {
            get; set;
        }

        [SerializeAttribute]
        public String SourcePath
        {
            get; set;
        }

        [SerializeAttribute]
        public String SourceFile
        {
            get; set;
        }

        [SerializeAttribute]
        public DateTime SourcePublishDate
        {
            get; set;
        }

        [SerializeAttribute]
        public DateTime Timestamp
        {
            get; set;
        }

        /// <summary>
        /// Builds a new entry on each access from root, path and file only; the publish date and
        /// timestamp are not carried over.
        /// </summary>
        public IndexEntry IndexEntry
        {
            get
            {
                return new IndexEntry
                {
                    File = this.SourceFile,
                    Root = this.SourceRoot,
                    Path = this.SourcePath
                };
            }
        }

        #region equality
        public override bool Equals(object obj)
        {
            return base.Equals(obj) && this.Equals(obj as StylesSourceTag);
        }

        /// <summary>
        /// A null other gives false; otherwise all five stored fields must match.
        /// </summary>
        public bool Equals(StylesSourceTag other)
        {
            return other.IsNotNull() &&
                   SourceRoot.AreEqual(other.SourceRoot) &&
                   SourcePath.AreEqual(other.SourcePath) &&
                   SourceFile.AreEqual(other.SourceFile) &&
                   SourcePublishDate.AreEqual(other.SourcePublishDate) &&
                   Timestamp.AreEqual(other.Timestamp);            
        }

        /// <summary>
        /// Combines the base hash with the same five fields that Equals compares.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode() ^ 
                   SourceRoot.SafeGetHashCode() ^ 
                   SourcePath.SafeGetHashCode() ^
                   SourceFile.SafeGetHashCode() ^ 
                   SourcePublishDate.SafeGetHashCode() ^ 
                   Timestamp.SafeGetHashCode() ;
        }
        #endregion        
    }
}
