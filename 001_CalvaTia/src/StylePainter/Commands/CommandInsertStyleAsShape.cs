/*
 * Inserts a copy of a style's source shape onto the selected slide of the active window. Execution
 * queues tasks in order: copy-paste the source into a shared DocObj holder, then place the pasted
 * range using default layout hints or MoveAction. When the source is a group its group style task
 * follows. The clipboard is then cleared and a garbage collection step runs. The node is processed
 * in slices on the UI thread, with errors passed to OnError.
 */
using System;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Common.Tasks;
using CalvaTia.Library.Commands;
using CalvaTia.Library.Index;
using CalvaTia.Library.Tasks;
using CalvaTia.PptApi.Extensions;
using CalvaTia.StylePainter.Tasks;
using CalvaTia.WindowManagement.Models;
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using static MelmeTor.Threading.Tasks;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using GC = MelmeTor.Threading.Tasks.GC;

namespace CalvaTia.StylePainter.Commands
{
    public class CommandInsertStyleAsShape : CommandCustomBase
    {
        private Shape sourceShape;
        /// <summary>
        /// This is an optional placement callback. When it is null, ExecuteCore positions the
        /// pasted range with TaskLayout instead of TaskFinish.
        /// </summary>
        private Action<ShapeRange> moveAction;
        private PptApi.PptApi pptApi;

        public CommandInsertStyleAsShape(Container container, Shape source)
          : base(container)
        {
            SourceShape = source;
            Container.ResolveDependencies(this);
        }

        public CommandInsertStyleAsShape(Container container, Shape source, Action<ShapeRange> moveAction)
          : base(container)
        {
            SourceShape = source;
            MoveAction = moveAction;
            Container.ResolveDependencies(this);
        }

        /// <summary>
        /// Replaces MoveAction with a callback that moves the range's Left and Top to -1.
        /// </summary>
        public void InitializeMoveActionTest()
        {
            MoveAction = a =>
                             {
                                 a.Left = -1;
                                 a.Top = -1;
                             };
        }

        public Shape SourceShape
        {
            get { return sourceShape; }
            set { sourceShape = value; }
        }

        public Action<ShapeRange> MoveAction
        {
            get { return moveAction; }
            set { moveAction = value; }
        }

        protected override void ExecuteCore(object value)
        {
            var node = new Node(Container);
            // This empty holder is filled by TaskCopyPaste with the pasted range and read by the
            // later tasks, so the copy-paste task has to be queued first.
            var tempShape = new DocObj<ShapeRange>(Container);
            var wc = Container.ComponentByType<WindowManagement.WindowManagement>().ActiveWindowContext;
            Shapes shapes = wc.Window.SelectedSlideShapes();
            Presentation presentation = wc.Presentation;
            LayoutHints hints = LayoutHints.Default;

            node.AddNode(new TaskCopyPaste(Container, SourceShape, tempShape, shapes));
            if (MoveAction.IsNull())
            {
                node.AddNode(new TaskLayout(Container, presentation, tempShape, shapes, hints));
            }
            else
            {
                node.AddNode(new TaskFinish(Container, wc.Window, PptApi.PPTVersion, tempShape, MoveAction));
            }

            // The group check looks at the source shape, not the pasted copy, and its task is
            // queued after placement.
            if (SourceShape.IsGroup())
            {
                node.AddNode(new TaskStyleGroupShape(Container, tempShape));
            }
            node.AddNode(new ClearClipboard(Container));
            node.AddNode(new GC(Container));

            this.ProcessSlicedInUiThread(node, OnError);
        }

        [Inject]
        public PptApi.PptApi PptApi
        {
            get { return pptApi; }
            set { pptApi = value; }
        }
    }
}
