using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace CalvaTia.PptApi.Extensions
{
    /// <summary>
    /// Tri-state conversions, and the shapes, design and presentation of a sheet (slide, layout
    /// or master) given as object, as View.Slide and the selection give it.
    /// </summary>
    public static partial class PptUtils
    {
        /// <summary>
        /// Set at start from the host version (2010 and later): only then are SmartArt items
        /// searched for text.
        /// </summary>
        public static bool SupportsSmartArtTextRanges { get; set; }

        /// <summary>
        /// Only msoTrue is true; msoFalse and mixed are false.
        /// </summary>
        public static bool ToBool(this MsoTriState value)
        {
            return value == MsoTriState.msoTrue;
        }

        public static MsoTriState ToTriState(this bool value)
        {
            return value ? MsoTriState.msoTrue : MsoTriState.msoFalse;
        }

        /// <summary>
        /// The shapes of a slide, layout or master, or of the sheet a shape is on; null for null.
        /// </summary>
        public static Shapes Shapes(this object sheet)
        {
            if (sheet == null) return null;
            var shape = sheet as Shape;
            if (shape != null) return Shapes(shape.Parent);
            var slide = sheet as Slide;
            if (slide != null) return slide.Shapes;
            var layout = sheet as CustomLayout;
            if (layout != null) return layout.Shapes;
            var master = sheet as Master;
            if (master != null) return master.Shapes;
            throw new ArgumentException("Not a slide, layout, master or shape: " + sheet.GetType().Name, "sheet");
        }

        /// <summary>
        /// The design of a slide, layout or master.
        /// </summary>
        public static Design Design(this object sheet)
        {
            var slide = sheet as Slide;
            if (slide != null) return slide.Design;
            var layout = sheet as CustomLayout;
            if (layout != null) return layout.Design;
            var master = sheet as Master;
            if (master != null) return master.Design;
            throw new ArgumentException("Not a slide, layout or master: " + (sheet == null ? "null" : sheet.GetType().Name), "sheet");
        }

        /// <summary>
        /// The presentation of a sheet (through its design) or of a shape's sheet; for the
        /// application, its active presentation.
        /// </summary>
        public static Presentation Presentation(this object owner)
        {
            var application = owner as Application;
            if (application != null) return application.ActivePresentation;
            var shape = owner as Shape;
            if (shape != null) return Presentation(shape.Parent);
            return Design(owner).Parent as Presentation;
        }

        /// <summary>
        /// Table text: the text frame of every cell shape, even if it is empty.
        /// </summary>
        private static IEnumerable<TextRange2> ExtractTextRanges(Table table)
        {
            return table.Shapes().Where(shape => shape.HasTextFrame.ToBool()).Select(shape => shape.TextFrame2.TextRange);
        }

        /// <summary>
        /// Every text run of the shapes, including those of group members (see
        /// ExtractTextRangesRecursive).
        /// </summary>
        public static IEnumerable<TextRange2> ExtractTextRunsRecursive(this Shapes shapes)
        {
            return ExtractTextRangesRecursive(shapes.ToEnumerable()).SelectMany(range => range.Runs().ToEnumerable());
        }
    }
}
