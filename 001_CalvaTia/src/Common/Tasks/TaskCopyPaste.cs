using Microsoft.Office.Interop.PowerPoint;
using MelmeTor.Model;
using static MelmeTor.Threading.Tasks;
using CalvaTia.PptApi;
using CalvaTia.PptApi.Extensions;

namespace CalvaTia.Common.Tasks
{
    /// <summary>
    /// Copies the source itself, not the window's selection (the host selects only shapes of the
    /// sheet a window shows), and pastes it into the target. The copy-paste step is wrapped in Retry
    /// so a failed clipboard attempt can run again.
    /// </summary>
    public class TaskCopyPaste : MelmeTor.Threading.Tasks.CopyPaste
    {
        public TaskCopyPaste(Container container, Shape src, DocObj<ShapeRange> dst, Shapes target)
            : base(container)
        {
            AddNode(new Retry(Container, () =>
            {
                // Copies src itself: the host selects only shapes of the sheet a window shows, and
                // src may sit in a presentation without a window or on a master.
                src.Copy();
                // The pasted shapes are written into dst for later steps to use.
                target.PasteShapeAndPositionFromPpt(Container, dst);
            }));
        }

        public TaskCopyPaste(Container container, DocObj<Shape> src, DocObj<ShapeRange> dst, Shapes target)
            : base(container)
        {
            AddNode(new Retry(Container, () =>
            {
                src.Value.Copy();
                target.PasteShapeAndPositionFromPpt(Container, dst);
            }));
        }

        public TaskCopyPaste(Container container, DocObj<ShapeRange> src, DocObj<ShapeRange> dst, Shapes target)
            : base(container)
        {
            AddNode(new Retry(Container, () =>
            {
                src.Value.Copy();
                target.PasteShapeAndPositionFromPpt(Container, dst);
            }));
        }

        /// <summary>
        /// src, dst and target are resolved through Value only when the steps run, so they may be
        /// filled in by earlier steps.
        /// </summary>
        public TaskCopyPaste(Container container, DocObj<ShapeRange> src, DocObj<ShapeRange> dst, DocObj<CustomLayout> target)
            : base(container)
        {
            AddNode(new Retry(Container, () =>
            {
                src.Value.Copy();
                target.Value.Shapes.PasteShapeAndPositionFromPpt(Container, dst);
            }));
        }

        /// <summary>
        /// Copies a layout of another presentation into the presentation's slide master, at the end.
        /// </summary>
        public TaskCopyPaste(Container container, CustomLayout layout, Presentation presentation)
            : base(container)
        {
            AddNode(new Retry(Container, () =>
            {
                layout.Copy();
                presentation.SlideMaster.CustomLayouts.Paste();
            }));
        }
    }
}
