using System;
using System.Linq;
using CalvaTia.Common.Models;
using CalvaTia.Library.Index;
using CalvaTia.Library.Models;
using CalvaTia.PptApi.Extensions;
using Microsoft.Office.Core;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using Slide = Microsoft.Office.Interop.PowerPoint.Slide;

namespace CalvaTia.Library.Publishing
{
    /// <summary>
    /// Slide and shape reads for publishing.
    /// </summary>
    public static class ExportExtensions
    {
        /// <summary>
        /// The shape that marks the slide for extraction as entries of the type: for shapes the
        /// first shape with a LibraryShapeTag. Null when there is none (other types have no such
        /// mark).
        /// </summary>
        public static Shape SearchExtractionTagShape(this Slide slide, IndexEntryType type)
        {
            if (type != IndexEntryType.Shape)
                return null;
            return slide.Shapes.Cast<Shape>().FirstOrDefault(s => Tag.Has<LibraryShapeTag>(s));
        }

        /// <summary>
        /// The speaker notes of the slide, trimmed when asked.
        /// </summary>
        public static string Notes(this Slide slide, bool trimmed)
        {
            var notes = slide.SpeakerNotes() ?? string.Empty;
            return trimmed ? notes.Trim() : notes;
        }

        /// <summary>
        /// The text of the shape; with includeGroupItems also the texts of the items of a group,
        /// one per line.
        /// </summary>
        public static string Text(this Shape shape, bool includeGroupItems)
        {
            if (includeGroupItems && shape.Type == MsoShapeType.msoGroup)
                return string.Join(Environment.NewLine, shape.GroupItems.Cast<Shape>().Select(s => s.ShapeText()).Where(t => !string.IsNullOrEmpty(t)));
            return shape.ShapeText();
        }

        public static bool Has<T>(this Shape shape) where T : Tag, new()
        {
            return Tag.Has<T>(shape);
        }
    }
}
