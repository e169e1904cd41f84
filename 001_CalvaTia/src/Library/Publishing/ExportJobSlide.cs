/*
 * Turns one PowerPoint slide into an index entry and saves that slide as a preview image. Run
 * clones the description's prototype entry, fills it from the part path and the slide, then
 * exports the image into the description's directory. The image's file name is built from the
 * filled entry. Equality and hashing both use description, slide and type, so jobs over the same
 * three values compare equal.
 */
using System;
using System.IO;

using Microsoft.Office.Interop.PowerPoint;

using MelmeTor;
using MelmeTor.IO;

using CalvaTia.Library.Extensions;
using CalvaTia.Library.Index;
using CalvaTia.Library.Interfaces;
using CalvaTia.PptApi.Extensions;

namespace CalvaTia.Library.Publishing
{
    public class ExportJobSlide : IEquatable<ExportJobSlide>, IExportJob
    {
        private ExportJobDescription description;
        private Slide                slide;
        private IndexEntryType       type;

        public ExportJobSlide(ExportJobDescription description, Slide slide, IndexEntryType type)
        {
            Description = description;
            Slide       = slide;
            Type        = type;
        }

        public ExportJobDescription Description { get { return description; } set { description = value; } }
        public Slide                Slide       { get { return slide;       } set { slide       = value; } }
        public IndexEntryType       Type        { get { return type;        } set { type        = value; } }

        public bool RunMightTakeVeryLong() {
            return false;
        }

        /// <summary>
        /// The preview name is built only after the entry's fields are filled. Run throws if the
        /// target file already exists, so a second run into the same directory fails instead of
        /// overwriting. It also throws if the export left no file behind.
        /// </summary>
        public IndexEntry Run() {
            // create index entry

            var entry = Description.Prototype.Clone();

            entry.Path       = Description.PartPath.Path;
            entry.File       = Description.PartPath.Name;
            entry.Type       = Type;
            entry.Title      = BuilderUtils.Title(Slide);
            entry.Text       = BuilderUtils.Text(Slide);
            entry.Notes      = BuilderUtils.Notes(Slide, false);
            entry.Language   = Slide.LanguageID(true);
            entry.SlideIndex = Slide.SlideIndex;
            entry.ShapeId    = IndexEntry.SHAPE_ID_DEFAULT;

            // save slide as preview image

            var fileName      = new PreviewFileName(entry);
            var file          = new FileInfo(Path.Combine(Description.Dir.FullName, fileName.Name));

            FileUtils.ThrowIfExists(file);

            // Width and height are cast to int, which truncates any fraction, so a layout width of
            // 720.5 gives a 720-pixel-wide image.
            Slide.Export(file.FullName, Globals.PPT_IMAGE_FORMAT, (int) Slide.CustomLayout.Width, 
                                                                  (int) Slide.CustomLayout.Height);
            FileUtils.ThrowIfNotExists(file);

            return entry;
        }

        public override bool Equals(object obj) {
            return Equals(obj as ExportJobSlide);
        }

        public bool Equals(ExportJobSlide other) {
            return Utils.IsNotNull    (other)       &&
                   Utils.AreEqual     (Description, other.Description) &&
                   Utils.AreEqual     (Slide,       other.Slide) &&
                   Utils.AreEqual     (Type,        other.Type);
        }

        public override int GetHashCode() {
            // XOR of the same three hashes that Equals compares, so equal jobs always hash alike.
            return Utils.SafeGetHashCode(Description) ^
                   Utils.SafeGetHashCode(Slide)       ^
                   Utils.SafeGetHashCode(Type);
        }
    }
}
