namespace CalvaTia.Library.Tasks
{
    using static MelmeTor.Threading.Tasks;
    using CalvaTia.Library.Index;
    using MelmeTor.Model;

    using PPT = Microsoft.Office.Interop.PowerPoint;

    public partial class TaskLayout
    {
        public TaskLayout(Container container, PPT.Presentation presentation, DocObj<PPT.ShapeRange> shape, PPT.Shapes shapes, LayoutHints layoutHints)
            : base(container, task => ((TaskLayout)task).Layout())
        {
            Presentation = presentation;
            Shape = shape;
            Shapes = shapes;
            LayoutHints = layoutHints;
        }

        public PPT.Presentation Presentation { get; set; }

        /// <summary>The inserted shapes (filled by the task that inserts them).</summary>
        public DocObj<PPT.ShapeRange> Shape { get; set; }

        /// <summary>The shapes of the slide the range was inserted into.</summary>
        public PPT.Shapes Shapes { get; set; }

        public LayoutHints LayoutHints { get; set; }

        /// <summary>
        /// Wide: a range wider than the slide is scaled down to the slide width, keeping its
        /// proportions. Center: the range is centred on the slide. Other hints leave the range
        /// where it was inserted.
        /// </summary>
        public void Layout()
        {
            var range = Shape == null ? null : Shape.Value;
            if (range == null)
                return;
            var width = Presentation.PageSetup.SlideWidth;
            var height = Presentation.PageSetup.SlideHeight;
            if (Has(LayoutHints.Wide) && range.Width > width)
            {
                range.Height = range.Height * width / range.Width;
                range.Width = width;
                range.Left = 0;
            }
            if (Has(LayoutHints.Center))
            {
                range.Left = (width - range.Width) / 2;
                range.Top = (height - range.Height) / 2;
            }
        }

        private bool Has(LayoutHints hint)
        {
            return (LayoutHints & hint) == hint;
        }
    }
}
