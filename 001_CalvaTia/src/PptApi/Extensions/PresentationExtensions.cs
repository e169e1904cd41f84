/*
 * Extension methods that read and reshape a PowerPoint presentation through its interop object
 * model. They walk the slides, the slide master and its custom layouts, pick a language, and
 * resolve the file's path and its library entry. They can also remove sections or slides. Each
 * method works directly on the live COM collections, so the deleting helpers change the open
 * presentation at once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Common.Extensions;
using CalvaTia.Library;
using CalvaTia.Library.Models;
using MelmeTor.Extensions;
using MelmeTor.Model;
using Table = Microsoft.Office.Interop.PowerPoint.Table;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace CalvaTia.PptApi.Extensions
{
    public static class PresentationExtensions
    {
        public static IEnumerable<Shape> AllSlideShapes(this Presentation presentation)
        {
            foreach (var slide in presentation.Slides.ToEnumerable(false))
            {
                foreach (var shape in slide.Shapes.ToEnumerable(false))
                {
                    yield return shape;
                }
            }
        }

        public static IEnumerable<Shape> AllSlideMasterShapes(this Presentation presentation, Func<Shape, bool> predicate)
        {
            return AllSlideMasterShapes(presentation).Where(predicate);
        }

        public static IEnumerable<Shape> AllSlideMasterShapes(this Presentation presentation)
        {
            return presentation.SlideMaster.Shapes.ToEnumerable(true);
        }

        public static IEnumerable<CustomLayout> Layouts(this Presentation presentation)
        {
            return presentation.SlideMaster.CustomLayouts.ToEnumerable(false);
        }

        public static MsoLanguageID LanguageID(this Presentation presentation)
        {
            // Takes the first slide whose own language, found without escalating, is not None; if
            // every slide reports None, or there are no slides, the presentation's
            // DefaultLanguageID is returned.
            return presentation.Slides.ToEnumerable(false)
                .Select(e => SlideExtensions.LanguageID(e, false))
                .FirstOrDefault(e => !e.Equals(MsoLanguageID.msoLanguageIDNone), presentation.DefaultLanguageID);
        }

        public static string UnifiedFullName(this Presentation presentation, Container container)
        {
            var pathConverter = new NetworkPathConverter(container);
            // The path is passed through NetworkPathConverter.UnifyFile, and the FullName of the
            // result is what callers get back.
            return pathConverter.UnifyFile(presentation.FullName).FullName;
        }

        public static LibraryPart TryGetLibraryPart(this Presentation presentation, Container container)
        {
            var partPath = new PartPath(container, presentation);
            // Looks the part up in the container's Library component by the ID that PartPath
            // derives from the container and the presentation.
            return container.ComponentByType<CalvaTia.Library.Library>().Parts.PartById(partPath.ID);
        }

        /// <summary>
        /// Always deletes the current last section, so the index passed stays valid while Count
        /// shrinks; deleteSlides decides whether each section's slides are removed with it.
        /// </summary>
        public static void DeleteAllSections(this Presentation presentation, bool deleteSlides)
        {
            while (presentation.SectionProperties.Count > 0) presentation.SectionProperties.Delete(presentation.SectionProperties.Count, deleteSlides);
        }

        public static void DeleteAllSlides(this Presentation presentation)
        {
            // ToArray snapshots the slides first, so deleting does not disturb the live collection
            // being walked.
            foreach (var slide in presentation.Slides.ToEnumerable(false).ToArray()) slide.Delete();
        }

        public static Shape FindFirstBodyPlaceholder(this Presentation presentation)
        {
            return AllSlideMasterShapes(presentation).FirstOrDefault(e => e.IsBodyPlaceholder());
        }

        public static string NameWithoutPptExtensions(this Presentation presentation)
        {
            var pptName = presentation.Name;

            // If we don't have a name, presumably the file hasn't been saved. Take it's path.
            if (string.IsNullOrEmpty(pptName) && !string.IsNullOrEmpty(presentation.FullName))
            {
                // Used only when Name is empty; if FullName is empty too, the name is passed on as
                // it is.
                pptName = Path.GetFileNameWithoutExtension(presentation.FullName);
            }

            return pptName.PathWithoutPptExtensions();
        }
    }
}
