/*
 * Ends a copy job by selecting the destination shapes in the document window when they sit on a
 * slide, then passing them to an optional callback.
 */
using System;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using MelmeTor;
using MelmeTor.Application.Deployment;
using MelmeTor.Model;
using static MelmeTor.Threading.Tasks;
using CalvaTia.PptApi.Extensions;
using Version = MelmeTor.Application.Deployment.Version;

namespace CalvaTia.Common.Tasks
{
    public class TaskFinish : MelmeTor.Threading.Tasks.TaskBase
    {
        private DocumentWindow _documentWindow;
        private Version _pptVersion;
        private Action<ShapeRange> _callback;

        public TaskFinish(Container container)
            : base(container)
        {
            // This constructor leaves the window, version and callback unset; the range is
            // supplied through TestSetDestionationShapes.
            DestinationShapes = new DocObj<ShapeRange>(container);
        }

        public TaskFinish(Container container, DocumentWindow window, Version pptVersion, DocObj<ShapeRange> dstShape, Action<ShapeRange> callback = null)
            : base(container)
        {
            _documentWindow = window;
            _pptVersion = pptVersion;
            DestinationShapes = dstShape;
            _callback = callback;
        }

        private DocObj<ShapeRange> DestinationShapes { get; set; }

        public override bool Process()
        {
            if (DestinationShapes.Value.Parent is Slide)
            {
                // Selection is skipped when the version is PPTVersions.VERSION_2016 and any
                // destination shape is a group. Shapes whose parent is not a Slide are never
                // selected here.
                if (_pptVersion != PPTVersions.VERSION_2016 || !DestinationShapes.Value.Cast<Shape>().Any(e => e.IsGroup()))
                {
                    DestinationShapes.Value.Select(_documentWindow);
                }
            }

            // The callback receives the range even when no selection was made.
            if (_callback != null)
            {
                _callback(DestinationShapes.Value);
            }

            return false;
        }

        public void TestSetDestionationShapes(ShapeRange range)
        {
            DestinationShapes.Value = range;
        }
    }
}
