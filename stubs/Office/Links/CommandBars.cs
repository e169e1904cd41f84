// Stand-in for the host (Office runtime), not the real interop: the application's command bars, through which
// the add-in runs built-in commands by their idMso. It raises Executing for each (so that a host example or a
// test can carry a command out, or refuse it by throwing), then carries out those that change the presentation
// (grouping, order, rotation, flips, pasting with the source formatting, merging a section) through the
// stand-in's own members; dialogs, drawing tools and views it leaves to Executing.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using PptShape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace Microsoft.Office.Core
{
    public partial class CommandBars
    {
        private readonly Application application;

        internal CommandBars(Application application)
        {
            this.application = application;
        }

        /// <summary>Raised with the idMso of each command run.</summary>
        public event Action<string> Executing;

        public void ExecuteMso(string idMso)
        {
            var executing = Executing;
            if (executing != null) executing(idMso);
            switch (idMso)
            {
                case "ObjectsGroup": application.ActiveWindow.Selection.ShapeRange.Group().Select(); break;
                case "ObjectsUngroup":
                    foreach (PptShape group in Selected().Where(s => s.Type == MsoShapeType.msoGroup)) group.Ungroup().Select(MsoTriState.msoFalse);
                    break;
                case "ObjectBringToFront": ZOrder(MsoZOrderCmd.msoBringToFront); break;
                case "ObjectSendToBack": ZOrder(MsoZOrderCmd.msoSendToBack); break;
                case "ObjectBringForward": ZOrder(MsoZOrderCmd.msoBringForward); break;
                case "ObjectSendBackward": ZOrder(MsoZOrderCmd.msoSendBackward); break;
                case "ObjectRotateRight90": foreach (PptShape s in Selected()) s.Rotation += 90; break;
                case "ObjectRotateLeft90": foreach (PptShape s in Selected()) s.Rotation -= 90; break;
                case "ObjectFlipHorizontal": foreach (PptShape s in Selected()) s.Flip(MsoFlipCmd.msoFlipHorizontal); break;
                case "ObjectFlipVertical": foreach (PptShape s in Selected()) s.Flip(MsoFlipCmd.msoFlipVertical); break;
                case "PasteSourceFormatting":
                    // Slides go behind the slide shown, shapes onto it.
                    DocumentWindow window = application.ActiveWindow;
                    var shown = window.Current as Slide;
                    if (HostClipboard.HoldsSlides) window.Presentation.Slides.Paste(shown == null ? -1 : shown.SlideIndex + 1);
                    else window.View.Paste();
                    break;
                case "SectionMergeWithPrevious":
                    // The section of the slide shown joins the one before it.
                    var slide = application.ActiveWindow.Current as Slide;
                    if (slide != null && slide.sectionIndex > 1) slide.Pres.SectionProperties.Delete(slide.sectionIndex, false);
                    break;
            }
        }

        private List<PptShape> Selected()
        {
            return application.ActiveWindow.Selection.ShapeRange.Items.ToList();
        }

        /// <summary>Moves each selected shape, in the order that keeps their own order among themselves.</summary>
        private void ZOrder(MsoZOrderCmd command)
        {
            var shapes = Selected().OrderBy(s => s.ZOrderPosition).ToList();
            if (command == MsoZOrderCmd.msoSendToBack || command == MsoZOrderCmd.msoBringForward) shapes.Reverse();
            foreach (PptShape s in shapes) s.ZOrder(command);
        }
    }
}

namespace Microsoft.Office.Interop.PowerPoint
{
    public partial class Application
    {
        private Microsoft.Office.Core.CommandBars commandBars;

        public Microsoft.Office.Core.CommandBars CommandBars
        {
            get { return commandBars ?? (commandBars = new Microsoft.Office.Core.CommandBars(this)); }
        }
    }
}
