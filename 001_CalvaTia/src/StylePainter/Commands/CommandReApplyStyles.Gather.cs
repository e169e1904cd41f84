using System.Collections.Generic;
using System.Linq;
using CalvaTia.PptApi.Extensions;
using CalvaTia.StylePainter.Application;
using CalvaTia.StylePainter.Models;
using Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.StylePainter.Commands
{
    public partial class CommandReApplyStyles
    {
        /// <summary>
        /// Adds a task for each styled shape of the slide whose style is defined on a style
        /// layout of its presentation; a task already in the list is not added twice.
        /// </summary>
        void addApplicationTask(Slide slide, ApplyStyleTaskFactory taskFactory, List<ApplicationTask> all)
        {
            var presentation = slide.Presentation();
            var originals = presentation.StyleLayouts()
                                        .SelectMany(layout => layout.Shapes.ToEnumerable(false))
                                        .Where(shape => shape.HasStyle())
                                        .ToArray();
            var shapes = slide.Shapes.ToEnumerable(false).Where(shape => shape.HasStyle()).ToArray();
            foreach (var task in taskFactory.TasksWithOriginalShape(shapes, originals))
            {
                if (!all.Contains(task))
                {
                    all.Add(task);
                }
            }
        }
    }
}
