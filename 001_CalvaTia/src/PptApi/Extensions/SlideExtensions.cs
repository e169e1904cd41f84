/*
 * Extension methods on a PowerPoint Slide that find its title shape or a shape by name, reach its
 * presentation and master, read speaker-notes text, and work out a language. The language check
 * reads the visible shapes and falls back to the presentation's language when no shape reports a
 * single language.
 */
using System.Linq;
using MelmeTor.Extensions;

namespace CalvaTia.PptApi.Extensions
{
    using System;
    using Microsoft.Office.Core;
    using Microsoft.Office.Interop.PowerPoint;
    using Application = Microsoft.Office.Interop.PowerPoint.Application;
    using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

    public static partial class SlideExtensions
    {
        public static Shape Title(this Slide slide)
        {
            // Returns the first shape that IsTitlePlaceholder accepts, or null when none does.
            return slide.Shapes.Cast<Shape>()
                .FirstOrDefault(a => a.IsTitlePlaceholder());
        }

        public static Presentation Presentation(this Slide slide)
        {
            return (Presentation)((_Slide)slide).Parent;
        }

        public static Master Master(this Slide slide)
        {
            return slide.Design.SlideMaster;
        }

        public static Shape Placeholder(this Slide slide, string name)
        {
            // Name comparison is exact and case-sensitive, and the result is null when no shape
            // matches.
            return ((slide).Shapes).Cast<Shape>().FirstOrDefault(a => a.Name == name);
        }

        public static string SpeakerNotes(this Slide slide)
        {
            var placeholders = ((_Slide)slide).NotesPage.Shapes.Placeholders;
            // The COM Placeholders collection is 1-based and index 2 is read below, so with fewer
            // than two placeholders an empty string is returned.
            if (placeholders.Count < 2)
            {
                return String.Empty;
            }
            TextFrame textFrame = placeholders[2].TextFrame;
            return textFrame.TextRange.Text;
        }

        public static MsoLanguageID LanguageID(this Slide slide, bool allowEscalateToParent)
        {
            // Each visible shape's language is asked for without escalation, and the first one
            // that isn't Mixed wins. For shapes reporting Mixed then English, the result is
            // English. With no shapes the result is Mixed.
            MsoLanguageID languageId =
                ((_Slide)slide).Shapes.ToEnumerable<Shape>(false)
                    .Where(a => PptUtils.ToBool(a.Visible))
                    .Select(a => a.LanguageID(false))
                    .FirstOrDefault(a => a != MsoLanguageID.msoLanguageIDMixed, MsoLanguageID.msoLanguageIDMixed);
            // Escalation happens only when no shape gave a single language and the caller allows
            // it.
            if (languageId == MsoLanguageID.msoLanguageIDMixed && allowEscalateToParent)
            {
                languageId = slide.Presentation().LanguageID();
            }
            return languageId;
        }
    }
}
