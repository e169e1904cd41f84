using Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.PptApi.Extensions
{
    public static partial class SlideExtensions
    {
        /// <summary>
        /// The presentation of the window activated last; PptApi attaches it on each window
        /// activation, before it calls RecheckCount.
        /// </summary>
        public static Presentation AttachedPresentation { get; set; }

        /// <summary>
        /// Slide count of the attached presentation as RecheckCount read it last.
        /// </summary>
        public static int AttachedSlideCount { get; private set; }

        /// <summary>
        /// Reads the slide count of the attached presentation again; 0 without one.
        /// </summary>
        public static void RecheckCount()
        {
            var presentation = AttachedPresentation;
            AttachedSlideCount = presentation == null ? 0 : presentation.Slides.Count;
        }
    }
}
