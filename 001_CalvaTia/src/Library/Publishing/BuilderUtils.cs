/*
 * Pulls searchable metadata out of PowerPoint presentations and slides through interop: built-in
 * document properties, a category, a title, flattened text, speaker notes, and rules for which
 * shapes get exported. Text is gathered recursively: slide-level Text walks the visible shapes,
 * shape-level Text descends into groups and tables, and every piece passes through PrepareText
 * before being joined with SEPARATOR via AppendPrefixed. Title and Notes both use SearchTitleShape
 * to find the title. SEPARATOR and SupportsSections are mutable statics shared by all callers, so
 * changing either alters every later result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MelmeTor;
using MelmeTor.Extensions;
using CalvaTia.Agenda.Models;
using CalvaTia.Common.Models;
using CalvaTia.PptApi.Extensions;
using IO = System.IO;
using Core = Microsoft.Office.Core;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Index = CalvaTia.Library.Index;
using Interfaces = CalvaTia.Library.Interfaces;
using Agenda = CalvaTia.Agenda.Models;
using Tags = CalvaTia.Common.Models.Tag;
using CommonWpf = CalvaTia.CommonWpf;
using StylePainter = CalvaTia.StylePainter;


namespace CalvaTia.Library.Publishing
{
    public static class BuilderUtils
    {
        /// <summary>
        /// Public and not readonly, so reassigning it changes the joiner for every later call to
        /// the Text overloads and Notes.
        /// </summary>
        public static string SEPARATOR = " - ";
        /// <summary>
        /// When false, Category skips section names and falls back to the entry type.
        /// </summary>
        public static bool SupportsSections = true;

        /// <summary>
        /// Maps each built-in property name to its cleaned value text. Properties with a null name
        /// or value are skipped, and any property whose read throws is dropped by the empty catch.
        /// A repeated name overwrites the earlier entry.
        /// </summary>
        public static Dictionary<string, string> Properties(PowerPoint.Presentation presentation)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            foreach (dynamic property in ((object)presentation.BuiltInDocumentProperties).ToDynamic())
            {
                try
                {
                    if ((property.Name != null) && (property.Value != null))
                    {
                        result[property.Name.ToString()] = StringExtensions.FixInvalidChars(property.Value.ToString());
                    }
                }
                catch { }
            }

            return result;
        }

        public static string Category(PowerPoint.Presentation presentation, PowerPoint.Slide slide, Index::IndexEntryType type, IEnumerable<Interfaces::IExportJobBuilder> exporters)
        {
            string category = null;
            // Section names are used only when sections are supported and at least one exists. In
            // addition, either the presentation has no agenda slides, or some exporter publishes
            // the agenda or template type.
            if (SupportsSections && (presentation.SectionProperties.Count > 0) && (!presentation.HasAgendaSlides() || exporters.Any(a => (a.PublishType == typeof(PublishTypeAgenda)) || (a.PublishType == typeof(PublishTypeTemplate)))))
            {
                // Passes the section's name and whether it is the first section (sectionIndex 1);
                // the resulting Name becomes the category.
                category = new Agenda::SectionName(presentation.SectionProperties.Name(slide.sectionIndex), (slide.sectionIndex == 1), true).Name;
            }
            else if ((type == Index::IndexEntryType.Divider) || (type == Index::IndexEntryType.TOC))
            {
                category = "General";
            }
            else
            {
                // Appends "s" to the enum member name, so a member Foo yields "Foos".
                category = type.ToString() + "s";
            }

            return category;
        }

        public static string Title(PowerPoint::Slide slide)
        {
            // Slide 3 with no title placeholder gives "Slide 3". A found title shape replaces this
            // default even when its prepared text is empty.
            string title = "Slide " + slide.SlideIndex;
            PowerPoint::Shape titleShape = SearchTitleShape(slide);
            if (titleShape.IsNotNull())
            {
                title = PrepareText(titleShape.TextFrame.TextRange.Text);
            }

            return title;
        }

        public static string Text(PowerPoint::Slide slide)
        {
            StringBuilder text = new StringBuilder();
            foreach (PowerPoint::Shape shape in slide.Shapes)
            {
                if (shape.Visible == Core::MsoTriState.msoTrue)
                {
                    // Only ppPlaceholderTitle placeholders are excluded here, so center and
                    // vertical title placeholders still contribute text.
                    if ((shape.Type != Core::MsoShapeType.msoPlaceholder) || (shape.PlaceholderFormat.Type != PowerPoint::PpPlaceholderType.ppPlaceholderTitle))
                    {
                        text.AppendPrefixed(SEPARATOR, Text(shape, true));
                    }
                }
            }

            return text.ToString();
        }


        /// <summary>
        /// mightDescend allows recursion into groups and tables. Group members are visited with
        /// true, so nested groups keep descending. Table cell shapes are visited with false, so
        /// they are read only as text frames. A shape with no text gives an empty string.
        /// </summary>
        public static string Text(PowerPoint::Shape shape, bool mightDescend)
        {
            if (mightDescend)
            {
                if (shape.Type == Core::MsoShapeType.msoGroup)
                {
                    return Text(shape.GroupItems);
                }
                if (shape.Type == Core::MsoShapeType.msoTable)
                {
                    return Text(shape.Table);
                }
            }
            if ((shape.HasTextFrame == Core::MsoTriState.msoTrue) && (shape.TextFrame.HasText == Core::MsoTriState.msoTrue))
            {
                return PrepareText(shape.TextFrame.TextRange.Text);
            }

            return String.Empty;
        }

        public static string Text(PowerPoint::GroupShapes group)
        {
            StringBuilder text = new StringBuilder();
            foreach (PowerPoint::Shape shape in group)
            {
                text.AppendPrefixed(SEPARATOR, Text(shape, true));
            }

            return text.ToString();
        }

        public static string Text(PowerPoint::Table table)
        {
            StringBuilder text = new StringBuilder();
            foreach (PowerPoint::Shape shape in table.Shapes())
            {
                // Passing false keeps each cell shape from being checked again for the group or
                // table type.
                text.AppendPrefixed(SEPARATOR, Text(shape, false));
            }

            return text.ToString();
        }


        /// <summary>
        /// Speaker notes come first, followed optionally by the title text. The result is empty
        /// when NotesPage is null. If anything throws, the parts appended before the exception are
        /// kept and the rest is silently dropped.
        /// </summary>
        public static string Notes(PowerPoint::Slide slide, bool includeTitle)
        {
            StringBuilder notes = new StringBuilder();
            if (slide.NotesPage.IsNotNull())
            {
                try
                {
                    notes.Append(PrepareText(slide.SpeakerNotes()));
                    if (includeTitle)
                    {
                        PowerPoint::Shape titleShape = SearchTitleShape(slide);
                        // SearchTitleShape returns null when the slide has no title-type
                        // placeholder, so this check is required before reading it.
                        if ((titleShape != null) && titleShape.HasTextFrame.ToBool())
                        {
                            notes.AppendPrefixed(SEPARATOR, Text(titleShape, false));
                        }
                    }
                }
                catch { }
            }

            return notes.ToString();
        }



        public static string PrepareText(string text)
        {
            // Trim runs last, on the output of both Pad and FixInvalidChars.
            return text.Pad().FixInvalidChars().Trim();
        }


        /// <summary>
        /// Returns the first placeholder, in the order slide.Shapes enumerates them, whose type is
        /// title, center title or vertical title. Returns null when there is none.
        /// </summary>
        public static PowerPoint::Shape SearchTitleShape(PowerPoint::Slide slide)
        {
            foreach (PowerPoint::Shape shape in slide.Shapes)
            {
                if(shape.Type == Core::MsoShapeType.msoPlaceholder)
                {
                    if(
                        (shape.PlaceholderFormat.Type == PowerPoint::PpPlaceholderType.ppPlaceholderTitle) ||
                        (shape.PlaceholderFormat.Type == PowerPoint::PpPlaceholderType.ppPlaceholderCenterTitle) ||
                        (shape.PlaceholderFormat.Type == PowerPoint::PpPlaceholderType.ppPlaceholderVerticalTitle)
                    )
                    {
                        return shape;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Matches the first visible shape whose trimmed text equals the enum member name exactly;
        /// the string comparison is case-sensitive. Returns null otherwise.
        /// </summary>
        public static PowerPoint::Shape SearchExtractionTagShape(PowerPoint::Slide slide, Index::IndexEntryType type)
        {
            string tag = type.ToString();
            foreach (PowerPoint::Shape shape in slide.Shapes)
            {
                if ((shape.Visible == Core::MsoTriState.msoTrue) && (shape.HasTextFrame == Core::MsoTriState.msoTrue) && (shape.TextFrame.HasText == Core::MsoTriState.msoTrue) && (shape.TextFrame.TextRange.Text.Trim() == tag))
                {
                    return shape;
                }
            }

            return null;
        }

        public static bool IsMaster(PowerPoint::Presentation presentation)
        {
            // GetExtension keeps the leading dot, and the comparison is case-sensitive, so a name
            // ending in ".PPTM" yields false.
            return (IO::Path.GetExtension(presentation.FullName) == ".pptm");
        }


        /// <summary>
        /// A shape is exported unless it is hidden, or is an embedded OLE object carrying the
        /// linked-picture tag. It is also skipped if it is a placeholder of a type outside
        /// MustExportShapePlaceholder that has no StylePainterTag.
        /// </summary>
        public static bool MustExportShape(PowerPoint::Shape shape)
        {
            if (shape.Visible != Core::MsoTriState.msoTrue)
            {
                return false;
            }
            else if ((shape.Type == Core::MsoShapeType.msoEmbeddedOLEObject) && Enumerable.Range(1, shape.Tags.Count).Any(r => (shape.Tags.Name(r) == CommonWpf::MediaBrowser.Constants.TAG_PICTURE_LINKEDID)))
            {
                return false;
            }
            else if ((shape.Type == Core::MsoShapeType.msoPlaceholder) && (!MustExportShapePlaceholder(shape.PlaceholderFormat.Type)) && (!shape.Has<StylePainter::Models.StylePainterTag>()))
            {
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Lists the content placeholder types that are always exported. Every other placeholder
        /// type, including the title types, returns false.
        /// </summary>
        public static bool MustExportShapePlaceholder(PowerPoint::PpPlaceholderType type)
        {
            return
                (type == PowerPoint::PpPlaceholderType.ppPlaceholderBody) ||
                (type == PowerPoint::PpPlaceholderType.ppPlaceholderVerticalBody) ||
                (type == PowerPoint::PpPlaceholderType.ppPlaceholderObject) ||
                (type == PowerPoint::PpPlaceholderType.ppPlaceholderChart) ||
                (type == PowerPoint::PpPlaceholderType.ppPlaceholderBitmap) ||
                (type == PowerPoint::PpPlaceholderType.ppPlaceholderMediaClip) ||
                (type == PowerPoint::PpPlaceholderType.ppPlaceholderOrgChart) ||
                (type == PowerPoint::PpPlaceholderType.ppPlaceholderTable) ||
                (type == PowerPoint::PpPlaceholderType.ppPlaceholderVerticalObject) ||
                (type == PowerPoint::PpPlaceholderType.ppPlaceholderPicture);
        }
    }
}
