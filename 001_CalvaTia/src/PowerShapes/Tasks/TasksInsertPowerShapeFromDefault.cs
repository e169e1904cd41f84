/*
 * Inserts a power shape whose template is read from a default presentation resource rather than
 * from the active presentation. The constructor opens that resource and finds the template by
 * guid. CreateTasks hands the shape to the TasksInsertPowerShapeFromShape pipeline, then releases
 * the resource, clears the clipboard and runs a GC task.
 */
using System;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Common.Models;
using CalvaTia.PowerShapes.Models;
using MelmeTor;
using MelmeTor.Math;
using MelmeTor.Model;
using static MelmeTor.Threading.Tasks;
using Application = Microsoft.Office.Interop.PowerPoint.Application;

namespace CalvaTia.PowerShapes.Tasks
{
    public class TasksInsertPowerShapeFromDefault
    {
        public TasksInsertPowerShapeFromDefault(Container container, string guidHarvey4, int Numerator)
        {
            Container = container;
            SrcPresentation = new PresentationResource(Container, HarveyConsts.DEFAULT_PRESENTATION_RESOURCE);
            SrcShape = PowerShapeModel.FindTemplateInMaster(this.SrcPresentation.Presentation, guidHarvey4);
            // Failing here stops construction, so CreateTasks is only reached with a found source
            // shape.
            ThrowUtils.ThrowIfNull<InvalidOperationException>(SrcShape, "guid={0}, SrcPresentation.Presentation Name = {1}", guidHarvey4, SrcPresentation.Presentation.Name);
            ActiveLayer = Numerator;
        }

        public Container Container { get; set; }

        public PresentationResource SrcPresentation { get; set; }

        public Shape SrcShape { get; set; }

        public string GuidHarvey4 { get; set; }

        public int ActiveLayer { get; set; }

        public Node CreateTasks()
        {
            // The numerator as the active layer and a callback that does nothing are passed on to
            // the shape pipeline.
            return new Node(Container,
                new TasksInsertPowerShapeFromShape(Container, this.SrcShape, ActiveLayer, a => { }).CreateTasks(),
                new Invoke(Container, delegate()
                                          {
                                              // The source shape was found inside the resource
                                              // presentation, so the reference to it is dropped
                                              // before that presentation is disposed.
                                              SrcShape = null;
                                              SrcPresentation.Dispose();
                                              SrcPresentation = null;
                                          }),
                new ClearClipboard(Container),
                new MelmeTor.Threading.Tasks.GC(Container));
        }
    }
}
