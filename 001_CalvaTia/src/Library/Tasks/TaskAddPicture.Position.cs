using PPT = Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.Library.Tasks
{
    public partial class TaskAddPicture
    {
        /// <summary>
        /// A quarter of the slide width in from the left (0 when the shapes belong to no slide).
        /// </summary>
        public float CalculateHorzPosition(PPT.Shapes shapes)
        {
            var presentation = PresentationOf(shapes);
            return presentation == null ? 0f : presentation.PageSetup.SlideWidth / 4;
        }

        /// <summary>
        /// A quarter of the slide height down from the top (0 when the shapes belong to no slide).
        /// </summary>
        public float CalculateVertPosition(PPT.Shapes shapes)
        {
            var presentation = PresentationOf(shapes);
            return presentation == null ? 0f : presentation.PageSetup.SlideHeight / 4;
        }

        private static PPT.Presentation PresentationOf(PPT.Shapes shapes)
        {
            var slide = shapes.Parent as PPT.Slide;
            return slide == null ? null : slide.Parent as PPT.Presentation;
        }
    }
}
