using System.Linq;
using CalvaTia.Common.Models;
using CalvaTia.Common.Nodes;
using MelmeTor.Model;

namespace CalvaTia.Common.Navigators
{
    /// <summary>
    /// Pages through the slides of a task; it starts on the slide of the task's first shape of
    /// interest, or on no slide (INVALID) when the task has none.
    /// </summary>
    public class Paginator
    {
        public Paginator(TaskNode task)
        {
            var first = task.ShapesOfInterest().Select(s => s.SlideNumber).FirstOrDefault();
            Current = new DocObj<SlideIndex>(task.Container, first ?? SlideIndex.INVALID);
        }

        public DocObj<SlideIndex> Current { get; private set; }
    }
}
