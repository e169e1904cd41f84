/*
 * Replaces a power shape on a slide with a fresh copy of its template set to a new index, keeping
 * the old shape's bounds and z-order. The constructor takes a snapshot of the old shape, its
 * template model, the containing shapes collection, the bounds and the z-position. CreateTasks
 * then deletes the old content, copies and pastes the template under Retry, and configures the new
 * shape. After that it cleans the model, clears the clipboard and runs a GC task.
 */
using System;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.PowerShapes.Models;
using CalvaTia.PptApi.Extensions;
using CalvaTia.Common.Models;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Math;
using MelmeTor.Model;
using static MelmeTor.Threading.Tasks;
using Application = Microsoft.Office.Interop.PowerPoint.Application;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace CalvaTia.PowerShapes.Tasks
{
    public class TasksReplacePowerShape : Base
    {
        public TasksReplacePowerShape(Container container, PowerShapeModel model, int newIndex) :
            base(container)
        {
            OldShape = model.Shape;
            Model = model;
            Parent = model.TemplateModel();
            DstShapes = OldShape.Shapes();
            // Bounds and z-position are captured here because the first task deletes the old shape
            // and clears the reference to it.
            Rect = OldShape.Rect();
            ZOrderPosition = OldShape.ZOrderPosition;
            NewShape = null;
            NewIndex = newIndex;
        }

        public Node CreateTasks()
        {
            return new Node(Container,
                new Invoke(Container, delegate()
                {
                    // The tag is read before anything is deleted, while OldShape is still valid.
                    PowerShapeTag tag = Tag.Load<PowerShapeTag>(OldShape);
                    if (!tag.IsTopLevel) {
                        // For a shape that is not top level, every selected placeholder in the
                        // collection is deleted instead of the old shape. ToArray takes the whole
                        // list first, so deleting does not disturb the enumeration.
                        foreach (Shape shape in DstShapes.ToEnumerable<Shape>().Where(a => a.SelectedPlaceholder()).ToArray())
                        {
                            // Rect starts as the old shape's bounds and grows with each deleted
                            // placeholder, so the new shape covers all of them.
                            Rect = RectF.Union(Rect, shape.Rect());
                            shape.Delete();
                        }
                    }
                    else {
                        OldShape.Delete();
                    }
                    OldShape = null;
                }),
                new Retry(Container,
                      new Invoke(Container, delegate() { Parent.Shape.Copy(); }),
                      new Invoke(Container, delegate() { NewShape = DstShapes.Paste().Item(1); })),
                new Invoke(Container, delegate()
                {
                    // The copy comes from the template, which the finishing step hides, so it has
                    // to be made visible again.
                    NewShape.Visible = MsoTriState.msoTrue;
                    var pm = new PowerShapeModel(Container, NewShape) { Value = NewIndex };
                    // Consolidate returns the shape that is used from here on, so the bounds,
                    // z-order and selection are applied to that result.
                    NewShape = pm.Consolidate();
                    NewShape.SetRect(Rect);
                    NewShape.SetZOrder(ZOrderPosition);
                    NewShape.Select();
                }),
                new Invoke(Container, Model.Clean),

                new ClearClipboard(Container),
                new MelmeTor.Threading.Tasks.GC(Container));
        }

        public PowerShapeModel Parent { get; set; }

        public PowerShapeModel Model { get; set; }

        public Shape OldShape { get; set; }

        public Shapes DstShapes { get; set; }

        public RectF Rect { get; set; }

        public int ZOrderPosition { get; set; }

        public Shape NewShape { get; set; }

        public int NewIndex { get; set; }
    }
}
